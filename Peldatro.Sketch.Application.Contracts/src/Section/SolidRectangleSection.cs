/*
 * Solid rectangular rod section sized by Width and Height. Each read of Profile builds a new
 * rectangle from the current sizes on world XY. The rectangle runs from -Width/2 to Width/2 in x
 * and from -Height to 0 in y, so its top edge sits on the origin. OnSizeChanged is the change
 * handler for both size fields and keeps Name in the form Width*Height.
 */
using Peldatro.Abstract;
using Rhino.Geometry;
using Peldatro.Abstract.Enum;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Section
{
    [Serializable]
    public class SolidRectangleSection : RodSectionBase
    {
        #region 类型
        public override SectionType Type => SectionType.SolidRectangle;

        #endregion

        #region 几何参数
        [CanvasAttribute(ShowEdit =false, GroupName = "实心矩形截面", SortNo = 3)]
        public override Curve Profile
        {
            // With the defaults 200 and 500, the outline spans x from -100 to 100 and y from -500
            // to 0. Width/2 is integer division.
            get => new Rectangle3d(Plane.WorldXY, new Interval(-Width / 2, Width / 2), new Interval(-Height, 0)).ToPolyline().ToPolylineCurve();
            set => profile = value;
        }

     
        [Field(Label = "截面编号", GroupName = "实心矩形截面", SortNo = 0, ReadOnly = true, AllowInput = false)]
        public override string Name { get ; set; } = "200*500";

        [Field(Label = "高度", ReadOnly = false, AllowInput = true, Options = new object[] { "500", "600" }, OnChangedMethod = nameof(OnSizeChanged), GroupName = "实心矩形截面")]
        public int Height { get; set; } = 500;
        [Field(Label = "宽度", ReadOnly = false, AllowInput = true, Options = new object[] { "200", "300" }, OnChangedMethod = nameof(OnSizeChanged), GroupName = "实心矩形截面")]
        public int Width { get; set; } = 200;
        private Curve profile;
        #endregion

        #region 接口,供其他功能调用

        /// <summary>
        /// Example: Width 300 with XDeviation 20 gives a left width of 170 and a right width of
        /// 130.
        /// </summary>
        public override int LeftWidth => Width/2+ XDeviation;
        public override int RightWidth => Width / 2 - XDeviation;

        public override Plane Plane => Plane.WorldXY;

        public void OnSizeChanged()
        {
            // A width of 300 and a height of 600 give "300*600".
            Name= $"{Width }*{Height }";
        }

        #endregion

        #region 旋转角度
        /// <summary>
        /// Hides the inherited rotation field from the form.
        /// </summary>
        [Field(Show = false)]
        public override double RotationAngle { get; set; }
        #endregion
    }

}
