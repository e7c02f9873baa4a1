/*
 * Builds and edits an orthogonal grid of axis lines for the sketch workspace. When the workspace
 * holds no orthogonal grid yet, the command commits a default grid at the origin. Otherwise it
 * lets the user pick a base point and commits the input through
 * Workspace.Instance.CommitInputAsync. Build turns the spacing groups into running offsets and
 * draws preview lines around the mouse position that OnMouseMove keeps in _currentPoint. Edits
 * raised from the property window arrive through a static event and are sent, by event name, to
 * separate grid command objects.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics;
using Peldatro.Sketch.Application.Contracts.Dtos.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Grid
{
    public class OrthogonalGridObject : GridBaseObject
    {
        /// <summary>
        /// Last mouse position; Build uses it as the grid origin for the preview, so the preview
        /// follows the cursor rather than the stored BasePoint.
        /// </summary>
        protected Rhino.Geometry.Point3d _currentPoint;
        public override string EnglishName => "OrthogonalGrid";
        protected override bool _needGetPoint => true;

        /// <summary>
        /// Single instance reused as Input whenever OnCommandRun finds no orthogonal grid; its
        /// BuildingId, floor fields and base point are overwritten there, and its other fields keep
        /// whatever this object holds.
        /// </summary>
        private OrthogonalGridInputDTO _InitialGrid = new OrthogonalGridInputDTO();


        public override IShapeInput Input { get; set; } = new OrthogonalGridInputDTO();


        public OrthogonalGridObject() : base()
        {
            // The handler is attached to a static event, so each constructed grid object receives
            // every property window event.
            Abstract.Events.OnShapePropertyWindowEventTrigered += Events_OnShapePropertyWindowEventTrigered;
        }

        public override void UpdateInputs(params KeyValuePair<IShapeInput, ValueTuple<string, object>>[] shapeInputs)
        {
            // Each input is built in turn, so Input ends up as the last key; all keys are then
            // committed in one call that is not awaited.
            shapeInputs.ForEach(s =>
            {
                Build(s.Key);
            });

            Workspace.Instance.CommitInputAsync(shapeInputs.Select(x => x.Key).ToArray(), "add", "input");
        }

        private void Events_OnShapePropertyWindowEventTrigered(string eventName, object[] parameters)
        {

            // Each branch takes the OrthogonalGridInputDTO from the first parameter and uses its
            // Id as RecordId; an event name that matches no branch does nothing.
            if (eventName == "GridBasePointChanged")
            {
                var inputDto = parameters.First() as OrthogonalGridInputDTO;
                BasePointChangedGrid basePointChangedGrid = new BasePointChangedGrid();
                basePointChangedGrid.SetInput(inputDto);
                basePointChangedGrid.RecordId = inputDto.Id;
                basePointChangedGrid.ExcuteCommand();
            }
            else if (eventName == "GridAddCurve")
            {
                AddCurveGrid addCurveGrid = new AddCurveGrid();
                addCurveGrid.SetInput(parameters.First() as OrthogonalGridInputDTO);
                addCurveGrid.RecordId = (parameters.First() as OrthogonalGridInputDTO).Id;
                // The add, delete and move commands call SetPlane and SetProcessedCurves before
                // running, the base point and chosen point commands call neither, and RotateGrid
                // calls only SetPlane.
                addCurveGrid.SetPlane();
                addCurveGrid.SetProcessedCurves();
                addCurveGrid.ExcuteCommand();
            }
            else if (eventName == "DeleteGridCurve")
            {
                DeleteGrid deleteGrid = new DeleteGrid();
                deleteGrid.SetInput(parameters.First() as OrthogonalGridInputDTO);
                deleteGrid.RecordId = (parameters.First() as OrthogonalGridInputDTO).Id;
                deleteGrid.SetPlane();
                deleteGrid.SetProcessedCurves();
                deleteGrid.ExcuteCommand();
            }
            else if (eventName == "MoveGridCurve")
            {
                MoveCurveGrid moveCurveGrid = new MoveCurveGrid();
                moveCurveGrid.SetInput(parameters.First() as OrthogonalGridInputDTO);
                moveCurveGrid.RecordId = (parameters.First() as OrthogonalGridInputDTO).Id;
                moveCurveGrid.SetPlane();
                moveCurveGrid.SetProcessedCurves();
                moveCurveGrid.ExcuteCommand();
            }
            else if (eventName == "ChoosedPointChangedGrid")
            {
                ChoosedPointChangedGrid choosedPointChangedGrid = new ChoosedPointChangedGrid();
                choosedPointChangedGrid.SetInput(parameters.First() as OrthogonalGridInputDTO);
                choosedPointChangedGrid.RecordId = (parameters.First() as OrthogonalGridInputDTO).Id;
                choosedPointChangedGrid.ExcuteCommand();
            }
            else if (eventName == "RotateGrid")
            {
                RotateGrid rotateGrid = new RotateGrid();
                rotateGrid.SetInput(parameters.First() as OrthogonalGridInputDTO);
                rotateGrid.RecordId = (parameters.First() as OrthogonalGridInputDTO).Id;
                rotateGrid.SetPlane();
                rotateGrid.ExcuteCommand();
            }

        }


        protected override async void OnCommandRun(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            base.OnCommandRun(doc, mode);

            // Reset so point picking runs unless the seeding branch below turns it off again.
            _stopGetPoint = false;
            // With no orthogonal grid in the workspace, a default grid is committed at the origin
            // and no base point is asked for.
            if (Workspace.Instance.Shapes.FirstOrDefault(x => x.ObjectType == PeldatroObjectType.OrthogonalGrid).IsNull())
            {               
                // Read before Input is swapped so the building the command was started for is
                // kept.
                var buildingId = (Input as OrthogonalGridInputDTO).BuildingId;

                this.Input = _InitialGrid;
                (Input as OrthogonalGridInputDTO).BuildingId = buildingId;
                (Input as OrthogonalGridInputDTO).TypicalFloorId = 0;
                (Input as OrthogonalGridInputDTO).TypicalFloorName = "";
                (Input as OrthogonalGridInputDTO).BasePoint = new Rhino.Geometry.Point3d(0, 0, 0);
                _stopGetPoint = true;
                await Workspace.Instance.CommitInputAsync(Input, "add", "input");

            }
        }






        public override void Build(IShapeInput input)
        {
            Input = input;

            // The input is cast with as, so an IShapeInput of another type is passed on as null.
            MergeSpacingGroups(input as OrthogonalGridInputDTO);


        }
        public override void Build()
        {
            var input = Input as OrthogonalGridInputDTO;
            if (input is not null)
            {
                // Each spacing group pairs a spacing (Item1) with a repeat count (Item2), and
                // offsets add up across groups: groups (3000, 2) and (6000, 1) give 3000, 6000 and
                // 12000, while a count of zero adds nothing.
                List<int> verticalLocations = new List<int>() { };
                List<int> horizontalLocations = new List<int>() { };

                int distance = 0;
                input.VerticalSpacingGroups.ForEach(x =>
                {
                    for (int j = 0; j < x.Item2; j++)
                    {
                        distance += x.Item1;
                        verticalLocations.Add(distance);
                    }
                });

                // Restarted so horizontal offsets are measured from the grid origin on their own.
                distance = 0;
                input.HorizontalSpacingGroups.ForEach(x =>
                {
                    for (int j = 0; j < x.Item2; j++)
                    {
                        distance += x.Item1;
                        horizontalLocations.Add(distance);
                    }
                });


                // Both lists need at least one offset, as Last() throws on an empty sequence;
                // vertical offsets are X positions, so their last value sets how far lines along X
                // reach, and horizontal offsets do the same along Y.
                var yMaxDistance = verticalLocations.Last();
                var xMaxDistance = horizontalLocations.Last();
                var leftExtendLength = (Input as OrthogonalGridInputDTO).LeftExtendLength;
                var rightExtendLength = (Input as OrthogonalGridInputDTO).RightExtendLength;
                var bottomExtendLength = (Input as OrthogonalGridInputDTO).BottomExtendLength;
                var topExtendLength = (Input as OrthogonalGridInputDTO).TopExtendLength;
                // The local grid frame has its origin at the mouse point and is turned by
                // RotationAngle degrees about its Z axis; for 90 the grid X axis points along
                // world Y.
                var plane = new Rhino.Geometry.Plane(_currentPoint, Rhino.Geometry.Vector3d.XAxis, Rhino.Geometry.Vector3d.YAxis);
                plane.Rotate(input.RotationAngle / 180d * Math.PI, plane.ZAxis);
                // The axis line is drawn along world Y from minus the bottom extension to the
                // largest Y offset plus the top extension, then mapped into the grid frame.
                var yAxisLine = new Rhino.Geometry.Line(new Rhino.Geometry.Point3d(0, -bottomExtendLength, 0), new Rhino.Geometry.Point3d(0, xMaxDistance + topExtendLength, 0));
                yAxisLine.Transform(Rhino.Geometry.Transform.PlaneToPlane(Rhino.Geometry.Plane.WorldXY, plane));
                _previewGeometries.Add(yAxisLine.ToNurbsCurve());
                foreach (var verticalLocation in verticalLocations)
                {
                    // An offset of zero would lie on the axis line already added, so it is
                    // skipped.
                    if (verticalLocation != 0)
                    {
                        var vLine = yAxisLine.DeepClone();
                        // Translating along the frame's X axis keeps each copy aligned with the
                        // rotated grid.
                        vLine.Transform(Rhino.Geometry.Transform.Translation(plane.XAxis * verticalLocation));
                        _previewGeometries.Add(vLine.ToNurbsCurve());
                    }
                }

                var xAxisLine = new Rhino.Geometry.Line(new Rhino.Geometry.Point3d(-leftExtendLength, 0, 0), new Rhino.Geometry.Point3d(yMaxDistance + rightExtendLength, 0, 0));
                xAxisLine.Transform(Rhino.Geometry.Transform.PlaneToPlane(Rhino.Geometry.Plane.WorldXY, plane));
                _previewGeometries.Add(xAxisLine.ToNurbsCurve());
                foreach (var horizontalLocation in horizontalLocations)
                {
                    if (horizontalLocation != 0)
                    {
                        var hLine = xAxisLine.DeepClone();
                        hLine.Transform(Rhino.Geometry.Transform.Translation(plane.YAxis * horizontalLocation));
                        _previewGeometries.Add(hLine.ToNurbsCurve());
                    }
                }
            }
        }








        protected override void OnGetPoint(Rhino.Geometry.Point3d point, out bool isSuccess)
        {
            // The base class decides whether the picked point is accepted; on rejection the input
            // is left unchanged and picking goes on.
            base.OnGetPoint(point, out isSuccess);
            if (isSuccess == false)
            {
                return;
            }
            _stopGetPoint = true;
            (Input as OrthogonalGridInputDTO).TypicalFloorId = 0;
            (Input as OrthogonalGridInputDTO).TypicalFloorName = "";
            // Z is set to zero so the stored base point lies in the plan plane.
            point = new Rhino.Geometry.Point3d(point);
            point.Z = 0;
            (Input as OrthogonalGridInputDTO).BasePoint = point;
            // Not awaited, so the method returns before the commit finishes.
            Workspace.Instance.CommitInputAsync(Input, "add", "input");


        }

        protected override void OnMouseMove(Rhino.Geometry.Point3d point)
        {
            _currentPoint = point;
        }
    }
}
