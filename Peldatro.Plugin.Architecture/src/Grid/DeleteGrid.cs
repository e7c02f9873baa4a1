/*
 * Deletes one interior line of the grid's active direction and rewrites that direction's spacing
 * groups from the remaining lines. It works on _choosedCurve, which SetProcessedCurves in
 * ChangedGridBase fills from the grid output. Build highlights the interior line within 100 units
 * of the cursor. OnGetPoint removes the hit line, measures the gaps between neighbouring lines,
 * run-length encodes them into (spacing, count) groups and commits the input.
 */
using Peldatro.Plugin.Graphics;
using Peldatro.Sketch.Application.Contracts.Dtos.Grid;
using Rhino.Commands;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Grid
{
    public class DeleteGrid : ChangedGridBase
    {
        public override string EnglishName => "DeleteGrid";

        public override void Build()
        {
            var translatedPoint = new Point3d(_currentPoint);
            translatedPoint.Z = 0;
            if(_choosedCurve.Count > 0)
            {
                // The loop skips index 0 and the last index, so the outer lines are never
                // highlighted or deleted.
                for(int i = 1; i < _choosedCurve.Count - 1; i++)
                {
                    if(_choosedCurve[i].ClosestPoint(translatedPoint, out double t, 100))
                    {
                        _previewGeometries.Add(_choosedCurve[i]);
                    }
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
            var translatedPoint = new Point3d(point);
            translatedPoint.Z = 0;
            var index = GetHitSerialNumber(translatedPoint);
            var inputDTO = Input as OrthogonalGridInputDTO;
            var newGroups = new List<(int, int)>();
            // GetHitSerialNumber returns -1 when nothing is hit, so a miss commits nothing.
            if(index > 0)
            {
                _choosedCurve.RemoveAt(index);
                List<int> offsets = new List<int>();
                for(int i = 0; i < _choosedCurve.Count - 1; i++)
                {
                    var line = new Line(_choosedCurve[i + 1].PointAtStart, _choosedCurve[i + 1].PointAtEnd);
                    // Each gap is the distance from the start of line i to the infinite line
                    // through line i+1, rounded to a whole number.
                    var offset = (int)Math.Round(line.DistanceTo(_choosedCurve[i].PointAtStart, false));
                    offsets.Add(offset);
                }
                // Consecutive equal gaps are counted into one group. For example, lines at 0,
                // 3000, 6000 and 9000 with the one at 3000 deleted give gaps 6000 and 3000, hence
                // groups (6000,1) and (3000,1).
                var lastOffset = offsets[0];
                var lastOffsetCount = 0;

                foreach(var offset in offsets)
                {
                    if(offset != lastOffset)
                    {
                        newGroups.Add((lastOffset, lastOffsetCount));
                        lastOffset = offset;
                        lastOffsetCount = 1;
                    }
                    else
                    {
                        lastOffsetCount++;
                    }
                }
                newGroups.Add((lastOffset, lastOffsetCount));
                if(inputDTO.IsShowHorizontalTab)
                {
                    inputDTO.HorizontalSpacingGroups = newGroups;
                }
                else
                {
                    inputDTO.VerticalSpacingGroups = newGroups;
                }
                (Input as OrthogonalGridInputDTO).TypicalFloorId = 0;
                (Input as OrthogonalGridInputDTO).TypicalFloorName = "";
                Workspace.Instance.CommitInputAsync(Input, "add", "input");
            }
        }
        public int GetHitSerialNumber(Point3d point)
        {
            if(_choosedCurve.Count > 0)
            {
                // ClosestPoint with a maximum distance of 100 succeeds only for curves within that
                // range, and the first such interior index wins.
                for(int i = 1; i < _choosedCurve.Count - 1; i++)
                {
                    if(_choosedCurve[i].ClosestPoint(point, out double t, 100))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
    }
}
