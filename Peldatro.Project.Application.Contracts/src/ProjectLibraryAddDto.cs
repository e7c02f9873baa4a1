using System.Collections.Generic;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 工程材料库添加DTO
    /// </summary>
    public class ProjectLibraryAddDto
    {
        /// <summary>
        /// 工程Id
        /// </summary>
        public long ProjectId { get; set; }

        /// <summary>
        /// 饰面材料
        /// </summary>
        public List<MaterialItemDto> CladdingMaterials { get; set; }
    }
}
