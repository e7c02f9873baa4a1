/*
 * Square column input and output. The input carries two side lengths, a rotation angle and three
 * placement buttons, each of which only raises a property-window event with its own method name
 * and this object. Rotation edits turn the existing Plane by the change in angle rather than
 * setting it absolutely. Mirrored copies flip both offset values. The output maps back to the
 * input through the auto-mapper.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Properties;
using Rhino.Geometry;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column
{
    [Serializable]
    public class SquareColumnInputDTO : ColumnBaseInputDTO
    {
        /// <summary>
        /// The Field attribute limits input to 200–3000 and suggests 600, but the property itself
        /// has no initializer.
        /// </summary>
        [Field(Label = "横向长度", AllowInput = true, DefaultValue = "600", Min = "200", Max = "3000", GroupName = "几何参数", SortNo = -2)]
        public int XLength { get; set; }

        [Field(Label = "纵向长度", AllowInput = true, DefaultValue = "600", Min = "200", Max = "3000", GroupName = "几何参数", SortNo = -1)]

        public int YLength { get; set; }

        /// <summary>
        /// IsInputHistoryValue makes the previous angle available for SetPlane(double), which needs
        /// it to apply only the difference.
        /// </summary>
        [Field(Label = "旋转角度", ReadOnly = false, DefaultValue = 0, OnChangedMethod = nameof(SetPlane), IsInputHistoryValue = true, SortNo = 2)]

        public double RotationAngle { get; set; }

        public override PeldatroObjectType ObjectType => PeldatroObjectType.SquareColumn;

        public override string DisplayName => "方柱";

        public override byte[] Icon => Resources.SquareColumn;

        /// <summary>
        /// Expression-bodied, so each read builds a new button instance.
        /// </summary>
        public PropertyWindowButton PropertyWindowButton1 => new PropertyWindowButton()
        {
            Label = "单点设柱",
            MethodName = nameof(SetSquareColumnAtPoint),
            GroupName = "操作",
            GroupSortNo = 3,
            SortNo = 1,
           HorizontalOrVertical = false,
            Icon = Resources.SquareColumnAtPoint

        };

        public PropertyWindowButton PropertyWindowButton2 => new PropertyWindowButton()
        {
            Label = "轴线设柱",
            MethodName = nameof(SetSquareColumnAtGridLine),
            GroupName = "操作",
            GroupSortNo = 3,
            SortNo = 2,
            HorizontalOrVertical = false,
            Icon = Resources.GridLineSquareColumn

        };

        public PropertyWindowButton PropertyWindowButton3 => new PropertyWindowButton()
        {
            Label = "轴网设柱",
            MethodName = nameof(SetSquareColumnAtGrid),
            GroupName = "操作",
            GroupSortNo = 3,
            SortNo = 3,
            HorizontalOrVertical  = false,
            Icon = Resources.BatchSquareColumn


        };

        /// <summary>
        /// Rotates by the change in degrees about the plane's own Z axis through its origin. Going
        /// from 30 to 75 turns the plane by 45°, about 0.785 rad.
        /// </summary>
        public void SetPlane(double historyValue)
        {
            // Plane is a struct, so the copy must be rotated and then written back, or the change
            // is lost.
            Plane plane = Plane;

            plane.Rotate((RotationAngle - historyValue) * (Math.PI / 180), plane.ZAxis);

            Plane = plane;
        }

        public void SetSquareColumnAtPoint()
        {
            Peldatro.Abstract.Events.TriggerShapePropertyWindowEvent(nameof(SetSquareColumnAtPoint), new object[] { this });
        }

        public void SetSquareColumnAtGridLine()
        {
            Peldatro.Abstract.Events.TriggerShapePropertyWindowEvent(nameof(SetSquareColumnAtGridLine), new object[] { this });
        }

        public void SetSquareColumnAtGrid()
        {
            Peldatro.Abstract.Events.TriggerShapePropertyWindowEvent(nameof(SetSquareColumnAtGrid), new object[] { this });
        }

        /// <summary>
        /// A mirror reverses orientation, so both offsets are negated after the base copy applies
        /// the transform. The `as` cast yields null if the base returns another type.
        /// </summary>
        public override SketchBaseInputDto Copy(Transform xform, bool isMirror)
        {
            SquareColumnInputDTO column = base.Copy(xform,isMirror) as SquareColumnInputDTO ;

            if (isMirror)
            {
                column.XDeviation = - column.XDeviation;
                column.YDeviation = - column.YDeviation ;

            }

            return column;
        }
    }

    /// <summary>
    /// Carries only the two side lengths beyond the column base, and no rotation angle.
    /// </summary>
    public class SquareColumnOutputDTO : ColumnBaseOutputDTO
    {
        public int XLength { get; set; }

        public int YLength { get; set; }

        /// <summary>
        /// 将自己本身转换为输入类型
        /// </summary>
        /// <returns></returns>
        public override IShapeInput GetShapeInput()
        {
            // The mapper copies XLength and YLength into the input by name.
            return PeldatroAutoMapper.MapTo<SquareColumnOutputDTO, SquareColumnInputDTO>(this);
        }
    }
}
