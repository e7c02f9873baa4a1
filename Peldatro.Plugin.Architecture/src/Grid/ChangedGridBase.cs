/*
 * Shared base for commands that edit an existing orthogonal grid. It carries the grid's input DTO,
 * tracks the cursor for previews, and offers helpers that read the grid's generated curves and its
 * placement plane. Callers set RecordId and the input with SetInput, then call ExcuteCommand to
 * start the interactive run. That run copies RecordId into Input.Id, so subclasses can look up the
 * matching grid output by id.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using Peldatro.Plugin.Graphics;
using Peldatro.Abstract;
using Peldatro.Sketch.Application.Contracts.Dtos.Grid;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Plugin.Sketch;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Grid
{
    public class ChangedGridBase : GridBaseObject
    {
        public override string EnglishName => "ChangedGridBase";
        public long RecordId { get; set; }
        public override bool IsBuildInputObject => false;
        public override IShapeInput Input { get; set; } = new OrthogonalGridInputDTO();
        public Plane Plane { get; set; }

        /// <summary>
        /// Turns point picking back on, which GridBaseObject disables by default.
        /// </summary>
        protected override bool _needGetPoint => true;
        protected Point3d _currentPoint;
        protected List<Curve> _choosedCurve = new List<Curve>();
        protected List<Curve> _notChoosedCurve = new List<Curve>();

        protected override async void OnCommandRun(RhinoDoc doc, RunMode mode)
        {
            base.OnCommandRun(doc, mode);
            // This overwrites whatever Id the supplied input carried, so RecordId must be set
            // before the command runs.
            Input.Id = RecordId;
            _stopGetPoint = false;
        }
        public void SetInput(IShapeInput input) => Input = input;
        public void ExcuteCommand() => RunCommand(Workspace.Instance.RhinoDoc, RunMode.Interactive);

        protected override void  OnMouseMove(Point3d point) => _currentPoint = point;


        public override void Build()
        {
            
        }

        public void SetProcessedCurves()
        {
            var input = Input as OrthogonalGridInputDTO;
            var gridOutput = SketchPlugin.GetOrthogonalGridOutputDTOs().Where(x => x.Id == Input.Id).FirstOrDefault();
            if(gridOutput != null)
            {
                // The horizontal tab makes the horizontal lines the editable set, and the other
                // direction goes to _notChoosedCurve. If no output matches Input.Id, both lists
                // keep their previous contents.
                _choosedCurve = input.IsShowHorizontalTab ? gridOutput.Horizontals : gridOutput.Verticals;
                _notChoosedCurve = input.IsShowHorizontalTab ? gridOutput.Verticals : gridOutput.Horizontals;
            }
        }
        public void SetPlane()
        {
            var input = Input as OrthogonalGridInputDTO;
            var plane = new Plane(input.BasePoint, Vector3d.XAxis, Vector3d.YAxis);
            var rotationAngle = input.RotationAngle / 180.0 * Math.PI;
            plane.Rotate(rotationAngle, Vector3d.ZAxis);
            Plane = new Plane(plane);
        }
    }
}
