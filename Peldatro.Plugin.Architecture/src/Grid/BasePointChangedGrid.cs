/*
 * Previews an orthogonal grid re-anchored at the cursor, and commits the clicked position as the
 * grid's new base point. Build rebuilds the line set on every call from the input DTO's spacing
 * groups, extension lengths and rotation. It places the lines on a plane centred on _currentPoint,
 * the last mouse position tracked by ChangedGridBase. OnGetPoint flattens that position to Z=0,
 * writes it into the DTO, clears the typical-floor link and commits the DTO through the workspace.
 */
using Peldatro.Plugin.Architecture;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch;
using Peldatro.Sketch.Application.Contracts.Dtos.Grid;
using Rhino.Commands;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Grid
{
    public class BasePointChangedGrid : ChangedGridBase
    {
        public override string EnglishName => "GridBasePointChanged";

        public override void Build()
        {
            if(Input is OrthogonalGridInputDTO gridInputDTO)
            {
                // Each spacing group is (spacing, count), and the offsets accumulate per axis, so
                // (3000,2),(6000,1) yields 3000, 6000 and 12000. Vertical lines sit at these X
                // offsets and horizontal lines at the Y offsets.
                var verticalLocations = new List<int>();
                var horizontalLocations = new List<int>();
                var distance = 0;
                gridInputDTO.VerticalSpacingGroups.ForEach(x =>
                {
                    for(int i = 0; i < x.Item2; i++)
                    {
                        distance += x.Item1;
                        verticalLocations.Add(distance);
                    }
                });
                distance = 0;
                gridInputDTO.HorizontalSpacingGroups.ForEach(x =>
                {
                    for(int i = 0; i < x.Item2; i++)
                    {
                        distance += x.Item1;
                        horizontalLocations.Add(distance);
                    }
                });
                // The total extents are the last offsets, so each spacing list must produce at
                // least one offset for Last() to succeed.
                var xLength = verticalLocations.Last();
                var yLength = horizontalLocations.Last();
                var extendl = (Input as OrthogonalGridInputDTO).LeftExtendLength;
                var extendr = (Input as OrthogonalGridInputDTO).RightExtendLength;
                var extendb = (Input as OrthogonalGridInputDTO).BottomExtendLength;
                var extendt = (Input as OrthogonalGridInputDTO).TopExtendLength;

                var plane = new Plane(new Point3d(_currentPoint) { Z = 0 }, Vector3d.XAxis, Vector3d.YAxis);
                // Degrees become radians (90 becomes π/2), and the rotation turns about the
                // plane's own origin.
                plane.Rotate(gridInputDTO.RotationAngle / 180.0 * Math.PI, plane.ZAxis);
                // The base vertical line lies on the local Y axis at X=0. It reaches below by the
                // bottom extension and above the full height by the top extension, and it is
                // mapped from world XY into the rotated plane before any copies are made.
                var verticalLine = new Line(new Point3d(0, -extendb, 0), new Point3d(0, yLength + extendt, 0));
                verticalLine.Transform(Transform.PlaneToPlane(Plane.WorldXY, plane));
                _previewGeometries.Add(verticalLine.ToNurbsCurve());
                foreach(var location in verticalLocations)
                {
                    // The line at offset 0 is the base line already added, so a zero offset would
                    // only duplicate it.
                    if(location == 0)
                        continue;
                    var moveLine = verticalLine.DeepClone();
                    moveLine.Transform(Transform.Translation(plane.XAxis * location));
                    _previewGeometries.Add(moveLine.ToNurbsCurve());
                }
                var horizontalLine = new Line(new Point3d(-extendl, 0, 0), new Point3d(xLength + extendr, 0, 0));
                horizontalLine.Transform(Transform.PlaneToPlane(Plane.WorldXY, plane));
                _previewGeometries.Add(horizontalLine.ToNurbsCurve());
                foreach(var location in horizontalLocations)
                {
                    if(location == 0)
                        continue;
                    var moveLine = horizontalLine.DeepClone();
                    moveLine.Transform(Transform.Translation(plane.YAxis * location));
                    _previewGeometries.Add(moveLine.ToNurbsCurve());

                }
            }
        }

        protected override void OnGetPoint(Point3d point, out bool isSuccess)
        {
            base.OnGetPoint(point, out isSuccess);
            if(!isSuccess)
            {
                return;
            }
            _stopGetPoint = true;
            // The committed point is the last tracked mouse position rather than the point
            // argument, which matches what Build previewed.
            var point3d = new Point3d(_currentPoint);
            point3d.Z = 0;
            (Input as OrthogonalGridInputDTO).BasePoint = point3d;
            (Input as OrthogonalGridInputDTO).TypicalFloorId = 0;
            (Input as OrthogonalGridInputDTO).TypicalFloorName = "";
            Workspace.Instance.CommitInputAsync(Input, "add", "input");
        }
    }
}
