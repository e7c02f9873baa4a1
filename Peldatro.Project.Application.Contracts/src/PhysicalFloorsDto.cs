using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 物理层
    /// </summary>
    public class PhysicalFloorsDto : OutputDto
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 基础标高(起点)
        /// </summary>
        public int Elevation { get; set; }

        /// <summary>
        /// 层高
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// 建筑Id
        /// </summary>
        public long BuildingId { get; set; }

        /// <summary>
        /// 排序位置
        /// </summary>
        public int? Number { get; set; }
    }
}
