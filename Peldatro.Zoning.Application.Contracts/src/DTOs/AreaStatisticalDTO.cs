namespace Peldatro.Zoning.Application.Contracts.DTOs
{
    /// <summary>
    /// One row per unit floor, filled by UnitBuildingZoneOutputDTO.AppendAreaStatistical; every
    /// area is kept as the already formatted string copied from the floor, so rows are shown, not
    /// summed.
    /// </summary>
    public class AreaStatisticalDTO
    {
        /// <summary>
        /// UnitBuildingId and UnitTypicalFloorId tie the row back to its unit and unit floor, so
        /// rows can be grouped by unit.
        /// </summary>
        public long UnitBuildingId { get; set; }
        public long UnitTypicalFloorId { get; set; }
        public string UnitName { get; set; }
        public string FloorName { get; set; }

        /// <summary>
        /// 外墙面积
        /// </summary>
        public string ExteriorWallSkin { get; set; }
        /// <summary>
        /// 公区面积
        /// </summary>
        public string PublicArea { get; set; }
        /// <summary>
        /// 公摊面积
        /// </summary>
        public string ApportionArea { get; set; }
        /// <summary>
        /// 外轮廓面积
        /// </summary>
        public string OutlineArea { get; set; }
        /// <summary>
        /// 阳台面积
        /// </summary>
        public string BalconyArea { get; set; }
        /// <summary>
        /// 建筑面积
        /// </summary>
        public string Floorage { get; set; }
    }
}
