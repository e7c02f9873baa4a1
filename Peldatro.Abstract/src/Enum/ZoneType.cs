/*
 * Zone kinds whose values are distinct powers of two, from 1 through 64.
 */
namespace Peldatro.Abstract.Enum
{
    /// <summary>
    /// 区域类型
    /// </summary>
    public enum ZoneType
    {
        ProjectZone = 1,

        BuildingZone = 2,

        BuildingUnitZone = 4,

        FloorZone = 8,

        /// <summary>
        /// Each value has its own bit, so FloorZone | UnitFloorZone gives 24, and both bits can be
        /// read back.
        /// </summary>
        UnitFloorZone = 16,

        SuiteZone = 32,

        PublicZone = 64
    }
}
