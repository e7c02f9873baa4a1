using System;

namespace Peldatro.Abstract.Enum
{
    /// <summary>
    /// 截面类型
    /// </summary>
    public enum SectionType
    {
        /// <summary>
        /// 实心矩形
        /// </summary>
        [Named("实心矩形")]
        SolidRectangle = 0,
        /// <summary>
        /// 实心圆形
        /// </summary>
        [Named("实心圆形")]
        SolidCircle = 1,
        /// <summary>
        /// 正多边形
        /// </summary>
        [Named("正多边形")]
        RegularPolygon = 2,
        /// <summary>
        /// 梯形
        /// </summary>
        [Named("梯形")]
        Trapezoid = 3,


        /// <summary>
        /// 自定义多边形
        /// </summary>
        [Named("自定义多边形")]
        Polygon = 4,
        /// <summary>
        /// 工字形
        /// </summary>
        [Named("工字形")]
        IShape = 5,
        /// <summary>
        /// 槽形
        /// </summary>
        [Named("槽形")]
        UShape = 6,
        /// <summary>
        /// L形
        /// </summary>
        [Named("L形")]
        LShape = 7,
        /// <summary>
        /// T形
        /// </summary>
        [Named("T形")]
        TShape = 8,
        /// <summary>
        /// 普通十字交叉形
        /// </summary>
        [Named("普通十字交叉形")]
        Cross = 9,
        /// <summary>
        /// 方管
        /// </summary>
        [Named("方管")]
        HollowRectangle = 10,
        /// <summary>
        /// 圆管
        /// </summary>
        [Named("圆管")]
        HollowCircle = 11,
        /// <summary>
        /// 双槽形
        /// </summary>
        [Named("双槽形")]
        DoubleU = 12,
        /// <summary>
        /// 工字形十字交叉
        /// </summary>
        [Named("工字形十字交叉")]
        CrossI = 13,


        /// <summary>
        /// 钢管混凝土
        /// </summary>
        [Named("圆钢管混凝土")]
        ConcreteFilledSteelTube = 14,
        /// <summary>
        /// 工字型钢混凝土
        /// </summary>
        [Named("工字型钢混凝土")]
        ISteelReinforcedConcrete = 15,
    }
}
