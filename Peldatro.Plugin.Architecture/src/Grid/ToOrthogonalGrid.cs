/*
 * Turns a set of selected straight lines into an orthogonal grid input and commits it to the
 * workspace. CAD messages prefixed GRID; add lines to the Rhino document, leave them selected, set
 * the workspace grid origin and run the ToGrid command. GRID_ORIGIN; messages set that origin from
 * the crossing of two lines. OnCommandRun reads the selected line curves and has GridConverter
 * derive a base plane and integer axis positions. It then compresses the spacings into run-length
 * groups, sets the base point and rotation, deletes the lines the converter names and commits the
 * input.
 */
using Newtonsoft.Json;
using Peldatro.Plugin.Graphics;
using Peldatro.Sketch.Application.Contracts.Dtos.Grid;
using Rhino.Geometry.Intersect;
using Serilog;
using System.Windows;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Grid
{
    public class ToOrthogonalGrid : GridBaseObject
    {
        public override string EnglishName => "ToGrid";

        protected override bool _needGetPoint => false;

        public override bool IsBuildInputObject => false;

        public override void Build()
        {
        }

        public override IShapeInput Input { get; set; } = new OrthogonalGridInputDTO();

        public ToOrthogonalGrid()
        {
            // Subscribing in the constructor means every instance created receives every CAD
            // message.
            Workspace.Instance.OnReceivedFromCAD += Instance_OnReceivedFromCAD;
        }

        private void Instance_OnReceivedFromCAD(string obj)
        {
            if (obj.StartsWith("GRID;"))
            {
                // Only the text between the first and second semicolons is parsed, so the JSON
                // payload must hold no semicolon.
                List<Line> temp = JsonConvert.DeserializeObject<List<Line>>(obj.Split(';')[1]);

                temp.ForEach(x =>
                {
                    Guid objectId = Workspace.Instance.RhinoDoc.Objects.Add(new LineCurve(x));
                    // Each added line is left selected in the document.
                    Workspace.Instance.RhinoDoc.Objects.FindId(objectId).Select(true);
                });
                Workspace.Instance.CADGridOrigin = GridConverter.GetGridOrigin(temp);

                // Runs the command through the WPF application dispatcher, which executes it
                // synchronously on the UI thread.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    RhinoApp.ExecuteCommand(Workspace.Instance.RhinoDoc, "ToGrid");
                });
            }

            if (obj.StartsWith("GRID_ORIGIN;"))
            {
                var tempLine = JsonConvert.DeserializeObject<List<Line>>(obj.Split(';')[1]);
                // LineLine works on the infinite lines and returns false when they are parallel;
                // the origin is the closest point on the first line, which is the crossing point
                // when the lines truly meet.
                if (Intersection.LineLine(tempLine[0], tempLine[1], out double t1, out double t2))
                {
                    Workspace.Instance.CADGridOrigin = tempLine[0].PointAt(t1);
                }
                else
                {
                    MessageBox.Show("选中的两根轴线没相交");
                    Workspace.Instance.IsBreakRead = true;
                }
            }
        }

        private void GridPropertyWindow_OrthogonalGridInputOnChanged(OrthogonalGridInputDTO obj)
        {
            Workspace.Instance.CommitInputAsync(obj);
        }

        /// <summary>
        /// As async void, the method returns to its caller at the commit await, before the commit
        /// finishes.
        /// </summary>
        protected override async void OnCommandRun(RhinoDoc doc, RunMode mode)
        {
            base.OnCommandRun(doc, mode);

            (Input as OrthogonalGridInputDTO).TypicalFloorId = 0;
            (Input as OrthogonalGridInputDTO).TypicalFloorName = "";

            GetObject go = new GetObject();
            go.SetCommandPrompt("请选择线段：");
            // Asks for at least one object with no upper limit; cancelling ends the command with
            // no change.
            GetResult gr = go.GetMultiple(1, 0);
            if (gr.Equals(GetResult.Cancel))
                return;
            // Any selected object that is not a LineCurve aborts the whole conversion after the
            // redraw, rather than being skipped.
            bool canTranform = true;
            List<LineCurve> lineCurves = new List<LineCurve>();
            for (int i = 0; i < go.ObjectCount; i++)
            {
                if (go.Object(i).Curve() is LineCurve lineCurve)
                {
                    lineCurves.Add(lineCurve);
                }
                else
                {
                    canTranform = false;
                }
            }

            doc.Views.Redraw();
            if (!canTranform)
            {
                Log.Information("请确认选择的线段属于单一直线类型");
                return;
            }

            var orthogonalGrid = Workspace.Instance.Shapes.FirstOrDefault(x => x.ObjectType == PeldatroObjectType.OrthogonalGrid);

            // The second argument tells the converter whether an orthogonal grid shape already
            // exists in the workspace.
            var (flag,msg) = GridConverter.ConvertToOrthogonalothGrid(lineCurves, orthogonalGrid != null, out Plane basePlane,out var verticalLocations,out var horizontalLocations,out var removeLines);
            if (!flag)
            {
                Log.Information(msg);
                return;
            }
            List<(int, int)> verticalSpacingGroups = new List<(int, int)>();
            List<(int, int)> horizontalSpacingGroups = new List<(int, int)>();

            int count = 0, last = 0, amount = 0;
            List<int> xGap = new List<int>();
            List<int> yGap = new List<int>();
            // Each direction needs at least two axis positions to give a spacing; otherwise the
            // command ends without committing.
            if (verticalLocations.Count <= 1 || horizontalLocations.Count <= 1)
            { 
                return; 
            }
            for (int i = 0; i < verticalLocations.Count - 1; i++)
            {
                xGap.Add(verticalLocations[i + 1] - verticalLocations[i]);
            }
            for (int i = 0; i < horizontalLocations.Count - 1; i++)
            {
                yGap.Add(horizontalLocations[i + 1] - horizontalLocations[i]);
            }
            amount = 0;
            // Run-length encodes consecutive equal gaps; the first pass compares xGap[0] with
            // itself, so count starts at 1. Example: positions 0, 6000, 12000, 15000 give gaps
            // 6000, 6000, 3000 and groups (6000, 2), (3000, 1). Equal gaps that are not adjacent
            // form separate groups.
            for (; amount < xGap.Count; amount++)
            {
                if (xGap[amount] == xGap[last])
                {
                    count++;
                }
                else
                {
                    verticalSpacingGroups.Add((xGap[last], count));
                    last = amount;
                    count = 1;
                }
            }

            // The last run is added after the loop, because the loop only flushes a run when a
            // different gap follows it.
            verticalSpacingGroups.Add((xGap.Last(), count));

            // The counters are reset so the same encoding can run on the Y gaps.
            count = 0; last = 0; amount = 0;
            amount = 0;
            for (; amount < yGap.Count; amount++)
            {
                if (yGap[amount] == yGap[last])
                {
                    count++;
                }
                else
                {
                    horizontalSpacingGroups.Add((yGap[last], count));
                    last = amount;
                    count = 1;
                }
            }

            horizontalSpacingGroups.Add((yGap.Last(), count));
            (Input as OrthogonalGridInputDTO).VerticalSpacingGroups = verticalSpacingGroups;
            (Input as OrthogonalGridInputDTO).HorizontalSpacingGroups = horizontalSpacingGroups;

            (Input as OrthogonalGridInputDTO).BasePoint = basePlane.Origin;
            // The dot product of the unit X axis with the plane's X axis is the cosine. Acos only
            // gives 0 to 180 degrees, so the sign is taken from the Y component of the plane's X axis.
            var cos = Vector3d.Multiply(Vector3d.XAxis, basePlane.XAxis);
            (Input as OrthogonalGridInputDTO).RotationAngle = Math.Acos(cos) * 180 / Math.PI * (basePlane.XAxis.Y < 0 ? -1 : 1);

            // removeLines holds indices into the selection; those source objects are deleted once
            // the grid has been derived.
            foreach (var item in removeLines)
            {
                doc.Objects.Delete(go.Object(item), false, true);
            }

            (Input as OrthogonalGridInputDTO).TypicalFloorId = 0;
            (Input as OrthogonalGridInputDTO).TypicalFloorName = "";

            await Workspace.Instance.CommitInputAsync(Input);
        }
    }
}
