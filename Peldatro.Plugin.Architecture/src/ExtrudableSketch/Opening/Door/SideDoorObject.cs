/*
 * Holds the leaf geometry and edit handling shared by single, double and unequal double doors.
 * GenerateFrameShapes draws each leaf with a nonzero width as a thin rectangle plus a
 * quarter-circle swing. UpdateInputs rebuilds edited inputs. When an input's DoorType string no
 * longer matches its ObjectType, it copies the data into a DTO of the matching door class, builds
 * that DTO with the registered object and queues the old input for replacement. OnCommandRun sets
 * DoorType from ObjectType, so the two start out matched.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch.RenderObjects;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Serilog;
using System;
using System.Collections.Generic;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Opening.Door
{
    public abstract class SideDoorObject : WallOpeningBaseObject
    {
        /// <summary>
        /// Clears FrameShape first so that repeated builds do not stack curves. Coordinates are
        /// local to doorInput.Plane, with x running across the opening from -Width/2 to Width/2 and
        /// y along the swing.
        /// </summary>
        protected override void GenerateFrameShapes(WallOpeningBaseInputDTO inputDTO)
        {
            var doorInput = inputDTO as SideDoorInputDTO;
            doorInput.FrameShape.Clear();
            var leftWidth = doorInput.LeftWidth;
            var rightWidth = doorInput.RightWidth;
            var width = doorInput.Width;
            //左开门
            if (leftWidth > 0)
            {
                // The left leaf hinges at x = -Width/2 and is DoorThickness wide and LeftWidth
                // long.
                var leftRect = new Rectangle3d(doorInput.Plane, new Interval(-width / 2, -width / 2 + doorInput.DoorThickness), new Interval(0, leftWidth));
                doorInput.FrameShape.Add(leftRect.ToPolyline().ToPolylineCurve());
                // A quarter circle about the hinge with radius LeftWidth, starting at the closed
                // leaf tip and heading along +Y. With Width 1000 and LeftWidth 500, it runs from
                // (0,0) to (-500,500).
                var leftArcCurve = new ArcCurve(new Arc(new Point3d(leftWidth - 0.5 * width, 0, 0), Plane.WorldXY.YAxis, new Point3d(-0.5 * width, leftWidth, 0)));
                // The arc is built in WorldXY and then mapped onto the door plane, where the
                // rectangle was built directly.
                leftArcCurve.Transform(Transform.PlaneToPlane(Plane.WorldXY, doorInput.Plane));
                doorInput.FrameShape.Add(leftArcCurve);
            }
            if (rightWidth > 0)
            {
                // Mirrors the left leaf with the hinge at x = Width/2, and its arc runs from
                // (Width/2 - RightWidth, 0) to (Width/2, RightWidth).
                var rightRect = new Rectangle3d(doorInput.Plane, new Interval(width / 2, width / 2 - doorInput.DoorThickness), new Interval(0, rightWidth));
                doorInput.FrameShape.Add(rightRect.ToPolyline().ToPolylineCurve());
                //取一个四分之一圆
                var rightArcCurve = new ArcCurve(new Arc(new Point3d(0.5 * width - rightWidth, 0, 0), Plane.WorldXY.YAxis, new Point3d(0.5 * width, rightWidth, 0)));
                rightArcCurve.Transform(Transform.PlaneToPlane(Plane.WorldXY, doorInput.Plane));
                doorInput.FrameShape.Add(rightArcCurve);
            }
        }

        /// <summary>
        /// Collects errors instead of stopping at the first one. The batch is committed only if
        /// nothing failed; otherwise each error is logged and nothing is committed.
        /// </summary>
        public override void UpdateInputs(params KeyValuePair<IShapeInput, (string Type, object Message)>[] shapeInputs)
        {
            var inputs = new List<IShapeInput>();
            var preInputs = new List<IShapeInput>();
            var errors = new List<string>();
            bool successs = true;
            foreach (var shapeInput in shapeInputs)
            {
                if (shapeInput.Key is SideDoorInputDTO shape)
                {
                    // Only these three ObjectType and DoorType pairings are rebuilt in place; any
                    // other combination goes to conversion.
                    if (shape.ObjectType == PeldatroObjectType.SingleDoor && shape.DoorType.Equals("单开门")
                        || shape.ObjectType == PeldatroObjectType.DoubleDoor && shape.DoorType.Equals("双开门")
                        || shape.ObjectType == PeldatroObjectType.UnequalDoubleDoor && shape.DoorType.Equals("子母门")
                        )
                    {
                        //不需要转换
                        Build(shape);
                        // Build reports failure through ErrorMsg, so a non-null value after
                        // building marks the whole batch as failed.
                        if (ErrorMsg != null)
                        {
                            errors.Add(ErrorMsg.ToLower());
                            successs = false;
                            continue;
                        }
                        inputs.Add(shape);
                        continue;
                    }

                    SideDoorInputDTO newInput = null;
                    if (shape.DoorType.Equals("双开门"))
                        newInput = new DoubleDoorInputDTO();
                    else if (shape.DoorType.Equals("子母门"))
                        newInput = new UnequalDoubleDoorInputDTO();
                    else if (shape.DoorType.Equals("单开门"))
                        newInput = new SingleDoorInputDTO();
                    // A DoorType matching none of the three strings leaves newInput null, and that
                    // input is neither committed nor reported.
                    if (newInput != null)
                    {
                        var newType = newInput.GetType();
                        var oldType = shape.GetType();
                        foreach (var property in newType.GetProperties())
                        {
                            // Copies by name only read-write properties that are not Rhino
                            // geometry or text types, so the new DTO takes over the old input's
                            // plain settings.
                            if (property.PropertyType.IsSubclassOf(typeof(GeometryBase)) ||
                                property.PropertyType == typeof(Point3d) ||
                                property.PropertyType == typeof(Plane) ||
                                property.PropertyType == typeof(Line) ||
                                property.PropertyType == typeof(Arc) ||
                                property.PropertyType == typeof(Vector3d) ||
                                property.PropertyType == typeof(Geometry.PeldatroText) ||
                                property.PropertyType == typeof(TextEntity) ||
                                !(property.CanWrite && property.CanRead)
                                )
                            {
                                continue;
                            }
                            var oldPorperty = oldType.GetProperty(property.Name);

                            if (oldPorperty != null)
                            {
                                var value = oldPorperty.GetValue(shape);
                                property.SetValue(newInput, value);
                            }
                        }
                        // Id 0 makes the converted input a new shape. Plane is assigned here
                        // because the copy loop skips Plane-typed properties.
                        newInput.Id = 0;
                        newInput.Plane = shape.Plane;
                        newInput.BaseCurve = shape.BaseCurve;
                        newInput.Width = shape.Width;
                        newInput.IsConversionFromDifferentDoorType = true;
                        if (newInput is UnequalDoubleDoorInputDTO unequalDoubleDoor)
                        {
                            // An unequal door gets a fixed right leaf of 300 and the rest on the
                            // left, so Width 1200 gives LeftWidth 900.
                            unequalDoubleDoor.RightWidth = 300;
                            unequalDoubleDoor.LeftWidth = unequalDoubleDoor.Width - 300;
                        }

                        else if (newInput is SingleDoorInputDTO)
                        {
                            newInput.LeftWidth = newInput.Width;
                            newInput.RightWidth = 0;
                        }
                        // The object registered for the new ObjectType builds the input, so that
                        // class's own Build override applies.
                        if (Peldatro.Plugin.Sketch.SketchPlugin.SketchBaseObjectMap.TryGetValue(newInput.ObjectType, out SketchBaseObject obj))
                        {

                            obj.Build(newInput);
                            var openingObject = obj as WallOpeningBaseObject;
                            // A build error is ignored when the opening's CompetitorId equals the
                            // old shape's Id. On success, the old shape goes into preInputs beside
                            // its replacement.
                            if (openingObject.ErrorMsg != null && openingObject.CompetitorId != shape.Id)
                            {
                                errors.Add(openingObject.ErrorMsg.ToLower());
                                successs = false;
                                continue;
                            }
                            inputs.Add(newInput);
                            preInputs.Add(shape);
                        }
                    }
                }

            }
            if (successs)
                Workspace.Instance.CommitAsync(inputs.ToArray(), preInputs.ToArray());
            else
                errors.ForEach(x => { Log.Error(x); });
        }


        protected override void OnCommandRun(RhinoDoc doc, RunMode mode)
        {
            base.OnCommandRun(doc, mode);
            if (this.Input.ObjectType == PeldatroObjectType.SingleDoor)
            {
                // Removing before adding keeps PreviewShift_Key subscribed once however often the
                // command runs; DoubleDoor does not subscribe it at all.
                Workspace.Instance.KeyEvent -= PreviewShift_Key;
                Workspace.Instance.KeyEvent += PreviewShift_Key;
                (this.Input as SideDoorInputDTO).DoorType = "单开门";
            }
            else if (this.Input.ObjectType == PeldatroObjectType.DoubleDoor)
            {
                (this.Input as SideDoorInputDTO).DoorType = "双开门";
            }
            else if (this.Input.ObjectType == PeldatroObjectType.UnequalDoubleDoor)
            {
                Workspace.Instance.KeyEvent -= PreviewShift_Key;
                Workspace.Instance.KeyEvent += PreviewShift_Key;
                (this.Input as SideDoorInputDTO).DoorType = "子母门";
            }

            Peldatro.Sketch.UI.UserControls.PropertyWindow.SetOrigins(this.Input as IPropertyWindow);
        }
    }
}
