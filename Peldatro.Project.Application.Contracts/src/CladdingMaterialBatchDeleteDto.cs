using Peldatro.Abstract.Enum;
using System.Collections.Generic;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 饰面材料批量删除
    /// </summary>
    public class CladdingMaterialBatchDeleteDto : MaterialBatchDeleteDto
    {
        /// <summary>
        /// 饰面材料类型
        /// </summary>
        public List<CladdingType> CladdingTypes { get; set; }
    }

}
