/*
 * Handles dragging a door, window or plain wall opening and then placing it. The constructor picks
 * a placement object that matches the input's object type. AddControllers attaches a
 * WallOpeningController over the moved sketch. While the user drags, SketchOnMove shifts the
 * opening's plane and each of its curves by the drag vector and queues them for preview. PlaceTo
 * then hands the final moved sketch to the placement object chosen at construction.
 */
using System;
using System.Threading.Tasks;
using Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Opening;
using Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Opening.Door;
using Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Opening.Window;
using Rhino.Geometry;
using Peldatro.Plugin.Sketch.Controller;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;

namespace Peldatro.Plugin.Architecture.Controller
{
    public class WallOpeningAnnotator : AnnotatorBase
    {
        private readonly WallOpeningBaseObject _wallOpeningBaseObject;

        /// <summary>
        /// Only nine object types are matched here. Any other type leaves _wallOpeningBaseObject
        /// null, and the null-conditional call below then does nothing.
        /// </summary>
        public WallOpeningAnnotator(SketchBaseInputDto input) : base(input)
        {
            switch (input.ObjectType)
            {
                //门
                case Abstract.Enum.PeldatroObjectType.SingleDoor:
                    _wallOpeningBaseObject = new SingleDoorObject();
                    break;
                case Abstract.Enum.PeldatroObjectType.DoubleDoor:
                    _wallOpeningBaseObject = new DoubleDoorObject();
                    break;
                case Abstract.Enum.PeldatroObjectType.UnequalDoubleDoor:
                    _wallOpeningBaseObject = new UnequalDoubleDoorObject();
                    break;
                case Abstract.Enum.PeldatroObjectType.SlideDoor:
                    _wallOpeningBaseObject = new SlideDoorObject();
                    break;
                case Abstract.Enum.PeldatroObjectType.WallOpening:
                    _wallOpeningBaseObject = new WallOpeningObject();
                    break;

                //窗
                case Abstract.Enum.PeldatroObjectType.Window:
                    _wallOpeningBaseObject = new WindowObject();
                    break;
                case Abstract.Enum.PeldatroObjectType.BayWindow:
                    _wallOpeningBaseObject = new BayWindowObject();
                    break;
                case Abstract.Enum.PeldatroObjectType.CornerWindow:
                    _wallOpeningBaseObject = new CornerWindowObject();
                    break;
                case Abstract.Enum.PeldatroObjectType.CornerBayWindow:
                    _wallOpeningBaseObject = new CornerBayWindowObject();
                    break;

            }

            _wallOpeningBaseObject?.CancelRegisterEvents();
        }

        /// <summary>
        /// No copy is made: the sketch passed in comes back as the same instance, so later edits
        /// act on that object.
        /// </summary>
        protected override SketchBaseInputDto GetInputCopy(SketchBaseInputDto sketch)
        {
            return sketch;
        }

        protected override void AddControllers()
        {
            Controllers.Add(new WallOpeningController(MovedSketch));
        }

        /// <summary>
        /// Sketches that are not wall openings fall back to the world XY plane.
        /// </summary>
        protected override Plane GetMovedSketchPlane()
        {
            if (MovedSketch is WallOpeningBaseInputDTO opening)
            {
                return opening.Plane;
            }

            return Plane.WorldXY;
        }

        /// <summary>
        /// Geometry is translated in place, so successive calls add up. Each piece that is not null
        /// is moved by the same vector, so the plane, base curve, contour and frame shapes stay
        /// aligned.
        /// </summary>
        protected override void SketchOnMove(Vector3d vector)
        {
            if (MovedSketch is WallOpeningBaseInputDTO opening)
            {
                // Plane is a value type, so it is copied, translated and assigned back. Calling
                // Translate on opening.Plane directly would only change a temporary copy.
                var plane = opening.Plane;

                plane.Translate(vector);
                opening.Plane = plane;

                if (opening.BaseCurve != null)
                {
                    opening.BaseCurve.Translate(vector);
                    PreviewGeometries.Add(opening.BaseCurve);
                }

                if (opening.Contour != null)
                {
                    opening.Contour.Translate(vector);
                    PreviewGeometries.Add(opening.Contour);
                }

                // A null FrameShape list is skipped entirely.
                opening.FrameShape?.ForEach(shape =>
                {
                    shape.Translate(vector);
                    PreviewGeometries.Add(shape);
                });

                // 绘制飘窗的SlabContour
                if (opening.ObjectType == Abstract.Enum.PeldatroObjectType.BayWindow)
                {
                    // Bay windows carry an extra slab contour, which has to move with the opening
                    // so the preview shows it in the right place.
                    if (opening is BayWindowInputDTO bayWindowInputDto)
                    {
                        bayWindowInputDto.SlabContour?.Translate(vector);
                        PreviewGeometries.Add(bayWindowInputDto.SlabContour);
                    }
                }
                
                // Corner bay windows keep their own SlabContour on a different DTO type, so they
                // need a separate cast.
                if (opening.ObjectType == Abstract.Enum.PeldatroObjectType.CornerBayWindow)
                {
                    if (opening is CornerBayWindowInputDTO cornerBayWindowInputDto)
                    {
                        cornerBayWindowInputDto.SlabContour?.Translate(vector);
                        PreviewGeometries.Add(cornerBayWindowInputDto.SlabContour);
                    }
                }

            }
        }

        protected override async Task PlaceTo()
        {
            await _wallOpeningBaseObject.PlaceTo(MovedSketch);
        }
    }
}
