using Peldatro.Abstract.Enum;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 饰面材料调整排序
    /// </summary>
    public class CladdingMaterialOrderAjustDTO
    {
        /// <summary>
        /// 工程Id
        /// </summary>
        public long ProjectId { get; set; }

        /// <summary>
        /// 饰面分类
        /// </summary>
        public CladdingType CladdingType { get; set; }
        /// <summary>
        /// 饰面材料Id
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// 是否上移
        /// </summary>
        public bool MoveUp { get; set; }
    }
}
