/*
 * Holds the fields every wall opening shares: host wall and frame links, placement plane, frame
 * curves, the apply-range choice, and links to the lintel, accessory slab and coping. The door
 * classes shown call this Copy through their base before adding their own fields. The transform
 * copy flips the plane when mirroring. EditSplit fetches the linked opening frame, stamps it with
 * this opening's identity, fire rating and material, and passes it to the property window through
 * an event. FindWall gives subclasses a nearest-wall lookup.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Room;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening
{
    [Serializable]
    [ObjectMenu("门窗洞口", "WallOpeningBaseInputDTO", 3, 1)]
    public abstract class WallOpeningBaseInputDTO : ExtrudableSketchBaseInputDTO
    {
        public long WallId { get; set; }

        public string Name => DisplayName;
        public long OpeningFrameId { get; set; }

        /// <summary>
        /// 窗要展示的高度，主要是当墙的默认高度改变时，其它有默认高度的构件的展示高度也要跟改变，
        /// 而层高还没改变，所以高度必须是一个独立的属性（这个属性仅用于显示，在编辑，クリエート过程中没有用）
        /// 实际的高度和底高要等UPDATE时才会改变
        /// </summary>
        public override int DisplayHeight { get; set; }

        [Abstract.Field(Label = "编号", AllowInput = false, ReadOnly = true, SortNo = 2)]
        public virtual string SerialNumber { get; set; }

        /// <summary>
        /// Defaults to no rating; the door classes override it to read their cached options.
        /// </summary>
        public virtual FireRatingType FireRating => FireRatingType.None;

        public virtual string MaterialName { get; set; }

        /// <summary>
        /// Fetches the opening frame by OpeningFrameId and points it at this object's id and type.
        /// It then converts the fire rating to a name and sends a null material as an empty string,
        /// before raising the EditSplit event with the frame as the only argument.
        /// </summary>
        public void EditSplit()
        {
            var itemDto = PeldatroClientCommunication.HttpGet<OpeningFrameInputDTO>("/sketch/openingframeinputget?id=" + OpeningFrameId);
            itemDto.RefObjectId = Id;
            itemDto.RefObjectType = ObjectType;
            itemDto.FireRatingTypeName = FireRating.ToName();
            itemDto.MaterialName = MaterialName ?? "";
            Peldatro.Abstract.Events.TriggerShapePropertyWindowEvent("EditSplit", new object[] { itemDto });
        }

        public Abstract.FieldButton SplitEditButton { get; set; } = new Abstract.FieldButton()
        {
            ButtonName = "查看/编辑",
            BindMethodName = nameof(EditSplit),
            IsUpdateInput = false,
            PropertyWindowGroup = PropertyWindowGroup.Geometry,
            ButtonLabel = "查看/编辑",
            SortNo = 3
        };


        public string Postfix { get; set; }
        public virtual int Width { get; set; }


        public Plane Plane { get; set; }
        public Curve BaseCurve { get; set; }

        /// <summary>
        /// True only for the all-instances ApplyRange option. The flip and swap buttons reset
        /// ApplyRange, so their changes stay on one instance.
        /// </summary>
        public bool UpdateWhenSameSN => ApplyRange == "编号下所有实例";

        public List<Curve> FrameShape { get; set; } = new List<Curve>() { };

        public int Thickness { get; set; } = 200;

        public List<Curve> SillLine { get; set; }

        public bool IsFromCopy { get; set; }

        [Abstract.FieldCheck(Label = "作用范围", SortNumber = 4, Options = new string[] { "编号下所有实例", "当前实例" }, IsUpdateInput = false, IsMultiCheck = false)]
        public string ApplyRange { get; set; } = "当前实例";

        public virtual long LintelId { get; set; }

        /// <summary>
        /// 挂板虽然直接或间接附属于一个墙体，但挂板水平与否独立于墙体
        /// </summary>
        public virtual long AccessorySlabId { get; set; }

        /// <summary>
        /// 压顶虽然直接或间接附属于一个墙体，但压顶平与否独立于墙体
        /// </summary>
        public long CopingId { get; set; }

        public AccessorySlabInputDTO AccessorySlabDTO { get; set; }

        public LintelInputDTO LintelDTO { get; set; }

        public CopingInputDTO CopingDTO { get; set; }

        /// <summary>
        /// Copies the shared fields from this opening into the target. Curves are deep-cloned and
        /// FrameShape is rebuilt as a new list, so the target shares no curve objects; a null
        /// FrameShape leaves the target with an empty list. WallId, the accessory links and
        /// Thickness are not copied.
        /// </summary>
        public virtual void Copy(SketchBaseInputDto sketch)
        {
            var wallOpening = sketch as WallOpeningBaseInputDTO;
            if (wallOpening != null)
            {
                wallOpening.TypicalFloorId = TypicalFloorId;
                wallOpening.TypicalFloorName = TypicalFloorName;
                wallOpening.BuildingId = BuildingId;
                wallOpening.Height = Height;
                wallOpening.IsDefaultHeight = IsDefaultHeight;
                wallOpening.BottomHeight = BottomHeight;
                wallOpening.DisplayHeight = DisplayHeight;
                wallOpening.Contour = Contour?.DeepClone() as Curve;
                wallOpening.OpeningFrameId = OpeningFrameId;
                wallOpening.SerialNumber = SerialNumber;
                wallOpening.MaterialName = MaterialName;
                wallOpening.Postfix = Postfix;
                wallOpening.Width = Width;
                wallOpening.Plane = Plane;
                wallOpening.FrameShape = new List<Curve>();
                FrameShape?.ForEach(frameshape => { wallOpening.FrameShape.Add(frameshape.DeepClone() as Curve); });
            }
        }
        /// <summary>
        /// Returns only this opening and ignores the floor sketches passed in.
        /// </summary>
        public override SketchBaseInputDto[] CopyBefore(IEnumerable<SketchBaseOutputDto> OriginTypicalFloorSketches)
        {
            return new List<SketchBaseInputDto>() { this }.ToArray();
        }

        /// <summary>
        /// A mirrored copy keeps the plane's origin and Y axis and negates its X axis. The
        /// constructor derives Z from X and Y, so the normal flips too: X (1,0,0) with Y (0,0,1)
        /// gives Z (0,-1,0), and after the flip X is (-1,0,0) and Z is (0,1,0).
        /// </summary>
        public override SketchBaseInputDto Copy(Transform xform, bool isMirror)
        {
            var result = base.Copy(xform, isMirror);
            if (isMirror)
            {
                if (result is WallOpeningBaseInputDTO)
                {
                    var wallOpening = result as WallOpeningBaseInputDTO;
                    var plane = new Plane(wallOpening.Plane);
                    wallOpening.Plane = new Plane(plane.Origin, -plane.XAxis, plane.YAxis);
                }
            }

            return result;
        }
        /// <summary>
        /// Empty handler named by the bottom-height fields of the door classes.
        /// </summary>
        public void BottomHeightChange()
        {

        }
        /// <summary>
        /// Picks the wall whose base segment lies nearest to currPoint, considering only walls
        /// within tolerance. Each wall is measured to the straight segment between its base curve's
        /// endpoints, so a curved wall is measured to its chord. Only a strictly smaller distance
        /// replaces the current pick, so ties keep the earlier wall. With distances 150 and 50 the
        /// second wall wins; with 250 and 300 and the default 200, the result is null. Any
        /// exception also returns null.
        /// </summary>
        protected WallOutputDto FindWall(List<SketchBaseOutputDto> shapes, Point3d currPoint, double tolerance = 200)
        {
            try
            {
                var walls = shapes.OfType<WallOutputDto>().ToList();
                var closestDis = double.MaxValue;
                WallOutputDto closestWall = null;

                foreach (var wall in walls)
                {
                    var lineCurve = new Line(wall.BaseCurve.PointAtStart, wall.BaseCurve.PointAtEnd);
                    // Passing true keeps the closest point on the segment, so a point beyond an
                    // end is measured to that endpoint.
                    var closestPoint = lineCurve.ClosestPoint(currPoint, true);
                    if (closestPoint.DistanceTo(currPoint) <= tolerance)
                    {
                        var distance = (currPoint - closestPoint).Length;
                        if (distance < closestDis)
                        {
                            closestDis = distance;
                            closestWall = wall;
                        }
                    }
                }
                return closestWall;
            }
            catch
            {
                return null;
            }
        }

    }
}
