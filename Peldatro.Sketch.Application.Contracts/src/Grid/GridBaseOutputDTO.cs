using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Grid
{
    /// <summary>
    /// 基本线段Ui输出dto
    /// </summary>
    [Serializable]
    public abstract class GridBaseOutputDTO : SketchBaseOutputDto
    {
        #region 几何参数

        /// <summary>
        /// 轴网编号
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// 坐标系
        /// </summary>
        public Rhino.Geometry.Plane Plane { get; set; }

        /// <summary>
        /// 旋转角度
        /// </summary>
        public double RotationAngle { get; set; }


        #endregion



        #region 定位点
        /// <summary>
        /// 定位点
        /// </summary>
        public Rhino.Geometry.Point3d BasePoint { get; set; }

        #endregion



        #region 轴号信息
        /// <summary>
        /// 水平编号显示模式
        /// </summary>
        public string HorizontalDisplayModel { get; set; }

        /// <summary>
        /// 垂直编号显示模式
        /// </summary>
        public string VerticalDisplayModel { get; set; }

        /// <summary>
        /// Holds whether grid bubbles are shown at both ends of the line; it is stored separately
        /// from the display-mode strings.
        /// </summary>
        public bool IsBothSideBubblesOn { get; set; }


        #endregion
    }
}
