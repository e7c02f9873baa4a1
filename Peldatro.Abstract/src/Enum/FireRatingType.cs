/*
 * Building fire ratings 1 to 3 plus None at -1; default 0 matches no member, so ToName returns an
 * empty string.
 */
using System;

namespace Peldatro.Abstract.Enum
{
    /// <summary>
    /// 楼栋防火等级
    /// </summary>
    public enum FireRatingType
    {
        [Named("FM甲")]
        FirstRate = 1,
        [Named("FM乙")]
        SecondRate = 2,
        [Named("FM丙")]
        ThirdRate = 3,
        [Named("无")]
        None = -1
    }
}
