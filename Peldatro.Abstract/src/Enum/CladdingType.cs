/*
 * Cladding surface kinds, with All at 0; where NamedAttribute gives no short name, ToShortName
 * returns the label's first character, so Floor gives "楼".
 */
using System;

namespace Peldatro.Abstract.Enum
{
    public enum CladdingType
    {
        /// <summary>
        /// The explicit short names here and on Ceiling, Step, PlayGround and Road replace the
        /// first-character default.
        /// </summary>
        [Named("所有", "全")]
        All = 0,
        [Named("外墙面")]
        ExteriorWallCladding = 1,
        [Named("内墙面")]
        InteriorWallCladding = 2,
        [Named("楼面")]
        Floor = 3,
        [Named("顶棚面", "棚")]
        Ceiling = 4,
        [Named("地面")]
        Ground = 5,
        [Named("屋面")]
        Roof = 6,
        [Named("台阶", "阶")]
        Step = 7,
        [Named("坡道")]
        Ramp = 8,
        [Named("运动场地", "场")]
        PlayGround = 9,
        [Named("道路", "路")]
        Road = 10,
        [Named("踢脚")]
        Skirting = 11,
    }
}
