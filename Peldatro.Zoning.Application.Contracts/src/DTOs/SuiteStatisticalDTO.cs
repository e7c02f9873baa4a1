/*
 * One flat row of suite statistics, built by UnitFloorZoneOutputDTO.AppendSuiteStatistical from a
 * suite plus its unit floor and unit building. All areas are kept as the suite's formatted
 * strings.
 */
namespace Peldatro.Zoning.Application.Contracts.DTOs
{
    public class SuiteStatisticalDTO
    {
        public long UnitBuildingId { get; set; }
        /// <summary>
        /// Filled with the unit floor's Id, not a typical floor's.
        /// </summary>
        public long UnitTypicalFloorId { get; set; }

        /// <summary>
        /// 单元
        /// </summary>
        public string UnitName { get; set; }

        public string FloorName { get; set; }
        public string SuiteName { get; set; }
        public string Feature { get; set; }
        public string BalconyArea { get; set; }
        public string UsableArea { get; set; }
        public string ApportionArea { get; set; }
        public string ApportionRatio { get; set; }
        public string Floorage { get; set; }
    }
}
