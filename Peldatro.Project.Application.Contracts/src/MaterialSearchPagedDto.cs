using Peldatro.Abstract.Enum;
using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 材料分页查询DTO
    /// </summary>
    public class MaterialSearchPagedDto : SearchPagedDto
    {
        /// <summary>
        /// 工程Id
        /// </summary>
        public long ProjectId { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public CladdingType CladdingType { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
    }
}
