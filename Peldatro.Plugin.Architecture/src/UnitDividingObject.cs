/*
 * Lets the user draw unit dividing lines that are all kept in one unit dividing input. The command
 * asks for a line, passes it through GetUnitlizeLine, and then either starts a fresh input holding
 * only that line or appends it to the one SketchPlugin already has, committing the result. Each
 * constructed instance also subscribes to sub-geometry deletions and drops matching lines from the
 * input.
 */
using System.Collections.Generic;
using System.Linq;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch;
using Peldatro.Plugin.Sketch.RenderObjects;
using Peldatro.Sketch.Application.Contracts;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input.Custom;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch
{
    /// <summary>
    /// 添加户型
    /// </summary>
    public class UnitDividingObject : SketchBaseObject
    {
        public override string EnglishName => "UnitDividingLine";

        protected override bool _needGetPoint => false;

        public override IShapeInput Input { get; set; } = new UnitDividingInputDTO();


        public UnitDividingObject()
        {

            Workspace.Instance.DeleteSubGeometries += Instance_DeleteSubGeometries;
        }

        private void Instance_DeleteSubGeometries(IShapeInput arg1, IEnumerable<GeometryBase> arg2)
        {
            // Deletions on inputs of any other type are ignored.
            if (arg1.ObjectType is PeldatroObjectType.UnitDividing)
            {
                var input = arg1 as UnitDividingInputDTO;
                // A line is removed when GeometryEquals matches it with any deleted geometry, and
                // the input is committed even when nothing matched.
                input.DividingLines.RemoveAll(x => arg2.Any(g => GeometryBase.GeometryEquals(g, x)));
                _ = Workspace.Instance.CommitInputAsync(input);
            }
        }
        public override void Build()
        {
        }

        protected override void OnCommandRun(RhinoDoc doc, RunMode mode)
        {
            base.OnCommandRun(doc, mode);
            var getLine = new GetLine();
            if (getLine.Get(out var outLine) != Result.Success)
            {
                return;
            }
            outLine = outLine.GetUnitlizeLine();
            var unitDividing = SketchPlugin.GetUnitDividing();
            UnitDividingInputDTO input;
            // With no existing unit dividing, this object's own Input is reused with the line list
            // reset to the new line and the typical floor cleared.
            if (unitDividing == null)
            {
                //选取户型分割线
                input = Input as UnitDividingInputDTO;
                input.DividingLines = new List<Curve>
                {
                    new LineCurve(outLine)
                };
                input.TypicalFloorId = 0;
                input.TypicalFloorName = "";

            }
            else
            {
                // The existing input keeps its lines and typical floor, and only gains the new
                // line.
                input = unitDividing.GetShapeInput() as UnitDividingInputDTO;
                input.DividingLines.Add(new LineCurve(outLine));
            }
            _ = Workspace.Instance.CommitInputAsync(input);
        }

    }
}
