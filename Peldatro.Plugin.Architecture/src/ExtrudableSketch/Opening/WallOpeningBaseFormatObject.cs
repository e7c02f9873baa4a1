/*
 * Applies one sketch object's settings to a wall opening (a window, door, bay window and the like)
 * found under a point, then rebuilds the result and commits it to the workspace. FindTargetShape
 * picks the opening whose bounding region holds the point. Format has two paths. With the same
 * ObjectType it copies non-geometric properties from the source onto the target. Otherwise it
 * clones the source, gives the clone the target's geometry and wall, and uses it to replace the
 * target. Both paths then run UpdateSameSNOpening, which builds the edited opening and, for most
 * types, pushes its size fields onto other openings of that type sharing its serial number,
 * collecting the built inputs for one commit.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch;
using Peldatro.Plugin.Sketch.RenderObjects;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Opening
{
    /// <summary>
    /// Wall-opening variant of FormatObject; FindTargetShape reads the base's Input both to skip
    /// that shape by Id and to match its ObjectType.
    /// </summary>
    public class WallOpeningBaseFormatObject : FormatObject
    {

        public WallOpeningBaseFormatObject(SketchBaseInputDto sketchBaseInput) : base(sketchBaseInput)
        {
        }

        /// <summary>
        /// Returns the first match in workspace order, so when openings overlap at the point the
        /// one earlier in Workspace.Instance.Shapes wins; the result is null when nothing matches.
        /// </summary>
        protected override IShapeOutput FindTargetShape(Point3d point)
        {
            try
            {
                // Candidates are sketch outputs other than Input itself and other than those with
                // the excluded display name. A candidate's box is built from the non-null geometry
                // of its segments and passed through GetZBoundingBox with the point's Z, and it
                // must contain the point.
                var shapes = Workspace.Instance.Shapes.OfType<SketchBaseOutputDto>()
                    .Where(x => x.DisplayName != "外轮廓").Where(x => x.Id != Input.Id).Where(x =>
                        GetZBoundingBox(point.Z, BoundingBoxExtend.GetBoundingBox(x.Segments.Where(s => s.Geometry != null).Select(s => s.Geometry))).Contains(point)).ToList();
                // A side door may be formatted onto a single, double or unequal double door
                // opening. Every other input only matches its own ObjectType.
                if (Input is SideDoorInputDTO)
                {
                    return shapes.Where(x =>
                     {
                         if (x.ObjectType == PeldatroObjectType.SingleDoor || x.ObjectType == PeldatroObjectType.DoubleDoor || x.ObjectType == PeldatroObjectType.UnequalDoubleDoor)
                         {
                                 return true;
                         }
                         return false;
                     })
                       .FirstOrDefault();
                }
                else
                {
                    // Outside the side-door case the target must have exactly the same ObjectType
                    // as Input.
                    return shapes.Where(x => x.ObjectType == Input.ObjectType)
                       .FirstOrDefault();
                }

            }
            catch
            {
                // Any exception in the query, for example Enumerable.Where throwing on a shape
                // whose Segments is null, ends the search with null as if no opening were hit.
                return null;
            }
        }

        /// <summary>
        /// Properties are merged first, then the merged input is built and committed together with
        /// its linked openings. With equal ObjectType the target DTO is edited in place; otherwise
        /// a new input of the source's type is built in its place.
        /// </summary>
        protected override void Format(SketchBaseInputDto target, SketchBaseInputDto source)
        {
            if (target.ObjectType == source.ObjectType)
            {
                SameTypeFormat(target, source);
                // If the map has no builder for the type, or the target is not a wall opening,
                // SameTypeFormat has still changed target but nothing is built or committed.
                if (SketchPlugin.SketchBaseObjectMap.TryGetValue(target.ObjectType, out var obj))
                {
                    var newShapes = new List<IShapeInput>();
                    if (target is WallOpeningBaseInputDTO)
                    {
                        UpdateSameSNOpening(target as WallOpeningBaseInputDTO, newShapes, obj);
                        // The array holds the edited target followed by the linked openings,
                        // keeping only those whose Build did not throw. It may be empty if every
                        // build failed or the type has no case in UpdateSameSNOpening.
                        Workspace.Instance.CommitInputAsync(newShapes.ToArray(), "add", "input");
                    }
                }

            }
            else
            {
                // The tuple order is swapped relative to the parameters. newTarget is the clone of
                // source that carries target's geometry and WallId, and newSource is the original
                // target DTO.
                var (newTarget,newSource) = NotSameTypeFormat(target, source);
                if (newTarget is SideDoorInputDTO sideDoor)
                {
                    // The flag is set before UpdateSameSNOpening builds the clone, so the build
                    // and the commit both see it.
                    sideDoor.IsConversionFromDifferentDoorType = true;
                }
                // The builder is looked up by the clone's ObjectType. NotSameTypeFormat does not
                // copy ObjectType, so this is the source's type, not the target's.
                if (SketchPlugin.SketchBaseObjectMap.TryGetValue(newTarget.ObjectType, out var obj))
                {
                    var newShapes = new List<IShapeInput>();
                    if (newTarget is WallOpeningBaseInputDTO)
                    {
                        UpdateSameSNOpening(newTarget as WallOpeningBaseInputDTO, newShapes, obj);
                        // Unlike the same-type path, the original target is passed in its own
                        // array beside the new shapes; the clone has Id 0, so it does not refer to
                        // the target by Id.
                        Workspace.Instance.CommitAsync(newShapes.ToArray(), new IShapeInput[] { newSource });
                    }
                }
            }
        }

        /// <summary>
        /// Builds wallOpeningInput with the given builder. For most types it then copies the
        /// input's size fields onto each other opening with the same ObjectType and SerialNumber
        /// and builds those too. Every input whose Build does not throw is appended to newShapes in
        /// that order. A failed build is skipped silently, so the caller commits whatever
        /// succeeded.
        /// </summary>
        private void UpdateSameSNOpening(WallOpeningBaseInputDTO wallOpeningInput, List<IShapeInput> newShapes, SketchBaseObject sketchBaseObject)
        {
            // Linked openings come from the workspace outputs, excluding the edited opening by Id.
            // Each one is turned back into an input with GetShapeInput before its sizes are
            // overwritten.
            var allOpenings = Workspace.Instance.Shapes.Where(m => m.ObjectType == wallOpeningInput.ObjectType).OfType<WallOpeningBaseOutputDTO>()
                .Where(n => n.Id != wallOpeningInput.Id && n.SerialNumber == wallOpeningInput.SerialNumber).ToList();
            int count = 0;
            // Each case casts to the concrete input type implied by ObjectType; an ObjectType with
            // no case adds nothing, leaving newShapes empty.
            switch (wallOpeningInput.ObjectType)
            {

                // Bay windows share only Height, SlabWidth and Width with the edited one; every
                // other property of a linked bay window, its position included, stays as it was.
                case PeldatroObjectType.BayWindow:
                    var bayWindowInput = wallOpeningInput as BayWindowInputDTO;
                    try
                    {
                        sketchBaseObject.Build(bayWindowInput);
                        newShapes.Add(bayWindowInput);
                        count++;
                    }
                    catch
                    {
                    }
                    // Example: when three bay windows share one serial number, editing one queues
                    // it first and then the other two, each rebuilt with the edited Height,
                    // SlabWidth and Width.
                    allOpenings.ForEach((m) =>
                    {
                        if (m is BayWindowOutputDTO opening)
                        {
                            var newDto = opening.GetShapeInput() as BayWindowInputDTO;
                            newDto.Height = bayWindowInput.Height;
                            newDto.SlabWidth = bayWindowInput.SlabWidth;
                            newDto.Width = bayWindowInput.Width;
                            try
                            {
                                sketchBaseObject.Build(newDto);
                                newShapes.Add(newDto);
                                count++;
                            }
                            catch
                            {
                            }
                        }
                    });
                    break;
                // Corner windows share Height, Width, FirstWidth and SecondWidth.
                case PeldatroObjectType.CornerWindow:
                    var cornerWindowInput = wallOpeningInput as CornerWindowInputDTO;
                    try
                    {
                        sketchBaseObject.Build(cornerWindowInput);
                        newShapes.Add(cornerWindowInput);
                        count++;
                    }
                    catch
                    {
                    }
                    allOpenings.ForEach((m) =>
                    {
                        if (m is CornerWindowOutputDTO opening)
                        {
                            var newDto = opening.GetShapeInput() as CornerWindowInputDTO;
                            newDto.Height = cornerWindowInput.Height;
                            newDto.Width = cornerWindowInput.Width;
                            newDto.FirstWidth = cornerWindowInput.FirstWidth;
                            newDto.SecondWidth = cornerWindowInput.SecondWidth;
                            try
                            {
                                sketchBaseObject.Build(newDto);
                                newShapes.Add(newDto);
                                count++;
                            }
                            catch
                            {
                            }
                        }
                    });
                    break;
              
                    

                // Unequal double doors share Height, Width, LeftWidth and RightWidth; single and
                // double doors below share the same four fields.
                case PeldatroObjectType.UnequalDoubleDoor:
                    var unequalDoubleDoorInput = wallOpeningInput as UnequalDoubleDoorInputDTO;
                    try
                    {
                        sketchBaseObject.Build(unequalDoubleDoorInput);
                        newShapes.Add(unequalDoubleDoorInput);
                        count++;
                    }
                    catch
                    {
                    }
                    allOpenings.ForEach((m) =>
                    {
                        if (m is UnequalDoubleDoorOutputDTO opening)
                        {
                            var newDto = opening.GetShapeInput() as UnequalDoubleDoorInputDTO;
                            newDto.Height = unequalDoubleDoorInput.Height;
                            newDto.Width = unequalDoubleDoorInput.Width;
                            newDto.LeftWidth = unequalDoubleDoorInput.LeftWidth;
                            newDto.RightWidth = unequalDoubleDoorInput.RightWidth;
                            try
                            {
                                sketchBaseObject.Build(newDto);
                                newShapes.Add(newDto);
                                count++;
                            }
                            catch
                            {
                            }
                        }
                    });
                    break;
                // A linked single door is rebuilt only when it still matches SingleDoorOutputDTO;
                // other outputs with this ObjectType are passed over.
                case PeldatroObjectType.SingleDoor:
                    var singleDoorInput = wallOpeningInput as SingleDoorInputDTO;
                    try
                    {
                        sketchBaseObject.Build(singleDoorInput);
                        newShapes.Add(singleDoorInput);
                        count++;
                    }
                    catch
                    {
                    }
                    allOpenings.ForEach((m) =>
                    {
                        if (m is SingleDoorOutputDTO opening)
                        {
                            var newDto = opening.GetShapeInput() as SingleDoorInputDTO;
                            newDto.Height = singleDoorInput.Height;
                            newDto.Width = singleDoorInput.Width;
                            newDto.LeftWidth = singleDoorInput.LeftWidth;
                            newDto.RightWidth = singleDoorInput.RightWidth;
                            try
                            {
                                sketchBaseObject.Build(newDto);
                                newShapes.Add(newDto);
                                count++;
                            }
                            catch
                            {
                            }
                        }
                    });
                    break;
                case PeldatroObjectType.DoubleDoor:
                    var doubleDoorInput = wallOpeningInput as DoubleDoorInputDTO;
                    try
                    {
                        sketchBaseObject.Build(doubleDoorInput);
                        newShapes.Add(doubleDoorInput);
                        count++;
                    }
                    catch
                    {
                    }
                    allOpenings.ForEach((m) =>
                    {
                        if (m is DoubleDoorOutputDTO opening)
                        {
                            var newDto = opening.GetShapeInput() as DoubleDoorInputDTO;
                            newDto.Height = doubleDoorInput.Height;
                            newDto.Width = doubleDoorInput.Width;
                            newDto.LeftWidth = doubleDoorInput.LeftWidth;
                            newDto.RightWidth = doubleDoorInput.RightWidth;
                            try
                            {
                                sketchBaseObject.Build(newDto);
                                newShapes.Add(newDto);
                                count++;
                            }
                            catch
                            {
                            }
                        }
                    });
                    break;
                // This case builds only the edited opening without a try. An exception here leaves
                // the method and no commit is made, and linked openings are not updated.
                case PeldatroObjectType.DoorWithWindow:
                    var doorWindowCombinedInput = wallOpeningInput as DoorWithWindowInputDTO;
                    sketchBaseObject.Build(doorWindowCombinedInput);
                    // IsFromCopy is set after Build, so the build sees the flag's earlier value
                    // and only the committed input carries true.
                    doorWindowCombinedInput.IsFromCopy = true;
                    count++;
                    newShapes.Add(doorWindowCombinedInput);
                    break;
                // Sliding doors also share LeavesCount and IsInsideWall, so a change to the leaf
                // count on one reaches every sliding door with its serial number.
                case PeldatroObjectType.SlideDoor:
                    var slidingDoorInput = wallOpeningInput as SlideDoorInputDTO;
                    try
                    {
                        sketchBaseObject.Build(slidingDoorInput);
                        newShapes.Add(slidingDoorInput);
                        count++;
                    }
                    catch
                    {
                    }
                    allOpenings.ForEach((m) =>
                    {
                        if (m is SlideDoorOutputDTO opening)
                        {
                            var newDto = opening.GetShapeInput() as SlideDoorInputDTO;
                            newDto.Height = slidingDoorInput.Height;
                            newDto.Width = slidingDoorInput.Width;
                            newDto.LeavesCount = slidingDoorInput.LeavesCount;
                            newDto.IsInsideWall = slidingDoorInput.IsInsideWall;
                            try
                            {
                                sketchBaseObject.Build(newDto);
                                newShapes.Add(newDto);
                                count++;
                            }
                            catch
                            {
                            }
                        }
                    });
                    break;
                // Plain wall openings, like windows below, share only Height and Width.
                case PeldatroObjectType.WallOpening:
                    var plainOpeningInput = wallOpeningInput as WallOpeningInputDTO;
                    try
                    {
                        sketchBaseObject.Build(plainOpeningInput);
                        newShapes.Add(plainOpeningInput);
                        count++;
                    }
                    catch
                    {
                    }
                    allOpenings.ForEach((m) =>
                    {
                        if (m is WallOpeningOutputDTO opening)
                        {
                            var newDto = opening.GetShapeInput() as WallOpeningInputDTO;
                            newDto.Height = plainOpeningInput.Height;
                            newDto.Width = plainOpeningInput.Width;
                            try
                            {
                                sketchBaseObject.Build(newDto);
                                newShapes.Add(newDto);
                                count++;
                            }
                            catch
                            {
                            }
                        }
                    });
                    break;
                case PeldatroObjectType.Window:
                    var windowInput = wallOpeningInput as WindowInputDTO;
                    try
                    {
                        sketchBaseObject.Build(windowInput);
                        newShapes.Add(windowInput);
                        count++;
                    }
                    catch
                    {
                    }

                    // Each linked window is built after its own Height and Width are set, so a
                    // failure on one leaves the others in newShapes.
                    allOpenings.ForEach((m) =>
                    {
                        if (m is WindowOutputDTO opening)
                        {
                            var newDto = opening.GetShapeInput() as WindowInputDTO;
                            newDto.Height = windowInput.Height;
                            newDto.Width = windowInput.Width;
                            try
                            {
                                sketchBaseObject.Build(newDto);
                                newShapes.Add(newDto);
                                count++;
                            }
                            catch
                            {
                            }
                        }
                    });
                    break;
            }
        }

        /// <summary>
        /// 相同类型的格式化
        /// </summary>
        /// <param name="sketchBaseInput"></param>
        /// <param name="other"></param>
        private void SameTypeFormat(SketchBaseInputDto sketchBaseInput, SketchBaseInputDto other)
        {
            //遍历所有属性
            foreach (PropertyInfo info in sketchBaseInput.GetType().GetProperties())
            {
                // Geometric and placement types, together with the listed host ids, are skipped.
                // The target therefore keeps its location and attachments while taking every other
                // setting from other.
                if (info.PropertyType.IsSubclassOf(typeof(GeometryBase)) ||
                    info.PropertyType == typeof(Point3d) ||
                    info.PropertyType == typeof(Plane) ||
                    info.PropertyType == typeof(Line) ||
                    info.PropertyType == typeof(Arc) ||
                    info.PropertyType == typeof(Vector3d) ||
                    info.PropertyType == typeof(PeldatroText) ||
                    info.PropertyType == typeof(TextEntity) ||
                    info.Name == "WallId" ||
                    info.Name == "FirstWallId" ||
                    info.Name == "SecondWallId" ||
                    info.Name == "AccessorySlabId" ||
                    info.Name == "LintelId" ||
                    info.Name == "CopingId")
                {
                }
                else
                {
                    // Id is left untouched so the target keeps its identity; properties lacking a
                    // getter or a setter are skipped.
                    if (info.CanWrite && info.CanRead && info.Name != "Id")
                    {
                        //获取属性值
                        object value = info.GetValue(other);
                        // Reference-type values are assigned as they are, so afterwards both DTOs
                        // hold the same objects for those properties.
                        info.SetValue(sketchBaseInput, value);
                    }

                }
            }
        }

        /// <summary>
        /// Builds the replacement for a target of another type. It returns a clone of source whose
        /// geometric properties and WallId come from target, paired with target. Example: a window
        /// target with Id 12 on wall 5, formatted by a door with Id 30, gives a door DTO with Id 0,
        /// the window's geometry, WallId 5 and the door's other settings, paired with the window.
        /// </summary>
        private (SketchBaseInputDto

            ,SketchBaseInputDto) NotSameTypeFormat(SketchBaseInputDto target, SketchBaseInputDto source)
        {
            // Resetting Id keeps the clone from carrying the source's Id; source itself is not
            // modified here.
            SketchBaseInputDto sourceClone = source.DeepClone<SketchBaseInputDto>();
            sourceClone.Id = 0;
            var targetType = target.GetType();
            var sourceClonetype = sourceClone.GetType();
            //遍历所有属性
            foreach (PropertyInfo info in targetType.GetProperties())
            {
                // WallId is the only id carried over; FirstWallId, SecondWallId and the other ids
                // keep the source's values.
                if (info.PropertyType.IsSubclassOf(typeof(GeometryBase)) ||
                    info.PropertyType == typeof(Point3d) ||
                    info.PropertyType == typeof(Plane) ||
                    info.PropertyType == typeof(Line) ||
                    info.PropertyType == typeof(Arc) ||
                    info.PropertyType == typeof(Vector3d) ||
                    info.PropertyType == typeof(PeldatroText) ||
                    info.PropertyType == typeof(TextEntity) ||
                    info.Name == "WallId")
                {
                    if (info.CanWrite && info.CanRead)
                    {
                        // Properties are matched by name on the clone's runtime type, so a
                        // geometric property the source type lacks is dropped.
                        PropertyInfo target2 = sourceClonetype.GetProperty(info.Name);
                        if (target2 != null)
                        {
                            object value = info.GetValue(target);
                            target2.SetValue(sourceClone, value);
                        }
                    }
                }


            }

            // The first item is the new input to build and commit; the second is the target it
            // stands in for.
            return (sourceClone,target);
        }
    }
}
