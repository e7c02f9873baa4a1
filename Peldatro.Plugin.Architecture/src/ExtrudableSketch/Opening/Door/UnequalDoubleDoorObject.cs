/*
 * Unequal-width swing door: it reuses SideDoorObject's drawing, swaps in its own input DTO and
 * object type name, and overrides the hint text. The hint is drawn in light gray at the opening
 * origin on a world-XY plane, so it stays flat and unrotated whatever the door's orientation.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Plugin.Graphics;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
using Rhino.Geometry;
using System.Drawing;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Opening.Door
{
    /// <summary>
    /// 不等宽平开门
    /// </summary>
    public class UnequalDoubleDoorObject : SideDoorObject
    {
        /// <summary>
        /// 被绘制对象类型
        /// </summary>
        public override string EnglishName => nameof(PeldatroObjectType.UnequalDoubleDoor);

        protected override void ShowHitText()
        {
            Plane plane = new Plane((Input as WallOpeningBaseInputDTO).Plane.Origin, Vector3d.XAxis, Vector3d.YAxis);
            _getPointDrawEventArgs.Display.Draw3dText("shift左右翻转", Color.LightGray, plane, 100, "Arial");
        }

        public override IShapeInput Input { get; set; } = new UnequalDoubleDoorInputDTO();
    }
}
