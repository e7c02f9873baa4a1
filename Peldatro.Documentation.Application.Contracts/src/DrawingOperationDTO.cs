using Peldatro.Abstract.Enum;
using System.Collections.Generic;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    /// <summary>
    /// One add-or-update entry in a drawing batch.
    /// </summary>
    public class DrawingOperationDTO
    {
        /// <summary>
        /// 视图Id
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 比例
        /// </summary>
        public int Scale { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public DrawingType Type { get; set; }
        /// <summary>
        /// 排序号
        /// </summary>
        public int OrderNo { get; set; }
        /// <summary>
        /// The ids of the typical floors this drawing covers.
        /// </summary>
        public List<long> TypicalFloorIds { get; set; }
    }
}
