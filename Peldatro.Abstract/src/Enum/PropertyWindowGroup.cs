/*
 * Property window groups numbered 0 to 4; Basic is 0 and so the default group for FieldAttribute,
 * FieldCheckAttribute and FieldButton.
 */
using System;

namespace Peldatro.Abstract.Enum
{
    public enum PropertyWindowGroup
    {
        [Named("基本")]
        Basic = 0,
        [Named("几何参数")]
        Geometry = 1,
        [Named("材料做法")]
        Material = 2,
        [Named("其他")]
        Other = 3,
        [Named("技术措施")]
        TechnicalMeasure = 4
    }
}
