using Peldatro.Abstract.Enum;
using Rhino.Geometry;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Section
{
    /// <summary>
    /// 杆件截面信息接口
    /// </summary>
    public interface IRodSection
    {
        /// <summary>
        /// 截面类型
        /// </summary>
        SectionType Type { get; }

        /// <summary>
        /// 名称
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// 截面轮廓线
        /// </summary>
        Curve Profile { get; set; }

        /// <summary>
        /// 左侧宽
        /// </summary>
        int LeftWidth { get; }

        /// <summary>
        /// 右侧宽
        /// </summary>
        int RightWidth { get; }

        /// <summary>
        /// 基平面
        /// </summary>
        Plane Plane { get; }

        /// <summary>
        /// X向偏差
        /// </summary>
        int XDeviation { get; set; }

        /// <summary>
        /// Y向偏差
        /// </summary>
        int YDeviation { get; set; }

        /// <summary>
        /// 旋转角度
        /// </summary>
        double RotationAngle { get; set; }

        /// <summary>
        /// 展示偏差
        /// </summary>
        bool ShowDeviation { get; set; }

    }
}
