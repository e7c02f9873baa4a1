/*
 * Defines a wall shape that imports walls from workspace messages and refuses to build walls that
 * cross openings. The constructor subscribes to three workspace events and CancelRegisterEvents
 * removes the same three, so the two must stay paired. A message starting with "WALL;" carries a
 * floor name and a JSON array of wall inputs. Each wall is moved onto that floor's elevation and
 * shifted by the CAD grid origin. Walls matching existing ones on that floor are dropped, and the
 * rest are committed on the UI dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using Peldatro.Abstract;
using Peldatro.Plugin.Graphics;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
using Newtonsoft.Json;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Serilog;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Wall;

public class WallObject : NonBearingWallBaseObject
{
    public override IShapeInput Input { get; set; } = new WallInputDto();

    public WallObject()
    {
        Workspace.Instance.OnReceivedFromCAD += Instance_OnReceivedFromCAD;
        Workspace.Instance.OnDraw += Instance_OnDraw;
        Workspace.Instance.OnDelete += Instance_OnDelete;
    }

    public override void CancelRegisterEvents()
    {
        base.CancelRegisterEvents();
        Workspace.Instance.OnReceivedFromCAD -= Instance_OnReceivedFromCAD;
        Workspace.Instance.OnDraw -= Instance_OnDraw;
        Workspace.Instance.OnDelete -= Instance_OnDelete;
    }

    private void Instance_OnDelete(IShapeOutput obj)
    {
    }

    private void Instance_OnDraw(IShapeOutput obj)
    {
    }

    private void Instance_OnReceivedFromCAD(string obj)
    {
        if (obj.StartsWith("WALL;"))
        {
            // Part 1 is the floor name and part 2 is the JSON; a message with fewer than three
            // parts throws here.
            var commend = obj.Split(';');
            var typicalFloorName = commend[1];
            var json = commend[2];
            var typicalFloor = UI.UserControls.Navigations.Floorlist
                .FirstOrDefault(x => x.Name == typicalFloorName);
            if (typicalFloor is null) return;
            var wallInputs = JsonConvert.DeserializeObject<WallInputDto[]>(json);

            // Blocks this thread, polling every millisecond until the CAD grid origin is known,
            // and abandons the import if IsBreakRead becomes true.
            while (!Workspace.Instance.CADGridOrigin.HasValue)
            {
                Thread.Sleep(1);
                if (Workspace.Instance.IsBreakRead) return;
            }

            wallInputs.ForEach((x) =>
            {
                x.TypicalFloorId = typicalFloor.Id;
                x.TypicalFloorName = typicalFloor.Name;
                x.IsDefaultHeight = true;
                x.Height = typicalFloor.Height;
                var start = x.BaseCurve.PointAtStart;
                var end = x.BaseCurve.PointAtEnd;
                // Both endpoints take the floor elevation before the line is rebuilt. The shift
                // then subtracts the grid origin: with origin (100,200,0), point (150,250,3000)
                // becomes (50,50,3000).
                start.Z = typicalFloor.Elevation;
                end.Z = typicalFloor.Elevation;
                x.BaseCurve = new LineCurve(start, end);
                x.BaseCurve.Translate(Point3d.Origin - Workspace.Instance.CADGridOrigin.Value);
                x.BuildingId = Workspace.Instance.BuildingId;
            });

            var shapes = Workspace.Instance.Shapes
                .OfType<WallOutputDto>()
                .Where(w => w.TypicalFloorId == typicalFloor.Id);

            // A wall is skipped when an existing wall on the same floor has its start and its end
            // each within 1 of this wall's start and end. The same wall drawn in reverse is
            // therefore not matched.
            wallInputs = wallInputs
                .Where(x => !shapes.Any(w => w.BaseCurve.PointAtStart.EpsilonEquals(x.BaseCurve.PointAtStart, 1) &&
                                             w.BaseCurve.PointAtEnd.EpsilonEquals(x.BaseCurve.PointAtEnd, 1))
                ).ToArray();

            // Dispatcher.Invoke runs the commit on the application's UI thread.
            Application.Current.Dispatcher.Invoke(
                () => Workspace.Instance.CommitInputAsync(wallInputs, "add", "import"));
        }
    }

    public override string EnglishName => "ab_wall";

    public override void Build(IShapeInput input)
    {
        base.Build(input);
        if (_isGrip) return;
        try
        {
            var i = Input as WallInputDto;
            if (i.LeftBorder is null) return;
            var wallOpeningOutputDtos = Workspace.Instance.Shapes.OfType<WallOpeningBaseOutputDTO>();
            // Closes the wall footprint as left start, left end, right end, right start and back
            // to the start.
            var rectangle = new Polyline(new List<Point3d>
            {
                i.LeftBorder.PointAtStart, i.LeftBorder.PointAtEnd, i.RightBorder.PointAtEnd, i.RightBorder.PointAtStart,
                i.LeftBorder.PointAtStart
            }).ToPolylineCurve();
            if (wallOpeningOutputDtos.Any(o =>
                {
                    // An opening blocks the wall if any intersection is an overlap. It also blocks
                    // the wall if any intersection point on the opening's curve lies farther than
                    // 1 from both of that curve's endpoints. Touching only at an opening endpoint
                    // is allowed.
                    var result = Intersection.CurveCurve(rectangle, o.BaseCurve, 1, 1);
                    if (result.Any(x => x.IsOverlap) ||
                        result.Any(x => !x.PointB.EpsilonEquals(o.BaseCurve.PointAtEnd, 1) &&
                                        (!x.PointB.EpsilonEquals(o.BaseCurve.PointAtStart, 1)))
                       ) return true;

                    return false;
                }))
            {
                Log.Error("当前墙体穿过了门窗洞口，无法绘制");
                // Clearing all three curves leaves the wall without geometry.
                i.BaseCurve = null;
                i.LeftBorder = null;
                i.RightBorder = null;
            }
        }
        catch
        {
        }
    }

    public override void UpdateInputs(params KeyValuePair<IShapeInput, (string Type, object Message)>[] shapeInputs)
    {
        base.UpdateInputs(shapeInputs);
    }
}
