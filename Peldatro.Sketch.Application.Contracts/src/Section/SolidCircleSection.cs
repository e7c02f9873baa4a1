/*
 * Solid circular rod section in which Radius drives the name, the profile curve and both widths.
 * The profile is a NURBS circle placed so that its top touches the origin: a radius of 300 puts
 * the centre at (0,-300) and the circle spans y from -600 to 0. The constructor builds the
 * profile, and OnRadiusChanged rebuilds it whenever the radius field changes.
 */
using Peldatro.Abstract;
using Rhino.Geometry;
using Peldatro.Abstract.Enum;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Section
{
    [Serializable]
    public  class SolidCircleSection : RodSectionBase
    {
        #region 类型
        public override SectionType Type => SectionType.SolidCircle;
        #endregion

        [CanvasAttribute(ShowEdit = false, GroupName = "实心圆形截面", SortNo = 2, GroupSortNo = 3)]
        public override Curve Profile { get; set; }

        #region 几何参数
        [FieldAttribute(Label = "截面编号", GroupName = "实心圆形截面", SortNo = 0, ReadOnly =true,AllowInput =false, GroupSortNo = 3)]
        public override string Name { get; set; } = "R 300";
        [FieldAttribute(Label = "半径", GroupName = "实心圆形截面", ReadOnly = false, AllowInput = true, Options = new object[] { "300", "400" }, OnChangedMethod = nameof(OnRadiusChanged), GroupSortNo = 3)]
        public int Radius { get; set; } = 300;
        #endregion
        /// <summary>
        /// Example: Radius 300 with XDeviation 50 gives a left width of 350 and a right width of
        /// 250.
        /// </summary>
        public override int LeftWidth => Radius+XDeviation;

        public override int RightWidth => Radius-XDeviation;


        /// <summary>
        /// The Radius initializer runs before the constructor body, so the first profile uses 300.
        /// </summary>
        public SolidCircleSection()
        {
            
            // The constructor's circle, like OnRadiusChanged, is centred
            // one radius below the origin.
            Profile = new Circle(Point3d.Origin - Vector3d.YAxis * Radius, Radius).ToNurbsCurve();
        }


        public void OnRadiusChanged()
        {
           // The name tracks the radius, so 400 gives "R 400".
           Name= $"R {Radius}";
            var circle = new Circle(Point3d.Origin - Vector3d.YAxis * Radius, Radius);
            Profile = circle.ToNurbsCurve();
        }


        #region 旋转角度
        /// <summary>
        /// Hides the inherited rotation field from the form.
        /// </summary>
        [Field(Show = false)]
        public override double RotationAngle { get; set; }
        #endregion
    }

}
