/*
 * Builds the chair's plan outline from its input: a rectangle of the input's width and length, a
 * line across it at depth 50, and the grip helper line. Only objects that already have an Id are
 * placed onto the input plane here.
 */
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Graphics.Interfaces;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input.Furniture;
using Rhino;
using Rhino.ApplicationSettings;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.DocObjects.Custom;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Peldatro.Plugin.Graphics.Extensions;
using Peldatro.Plugin.Sketch.RenderObjects;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Abstract.Enum;
using Peldatro.Abstract;
using Rhino.Display;


namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture
{
    public class ChairObject : FurnitureBaseObject
	{
		public override string EnglishName => nameof(PeldatroObjectType.Chair);

		public override void Build()
		{
			base.Clear();

			var input = Input as ChairInputDto;

            input.Body.Clear();
            var height = input.Length;
            var width = input.Width;
			var depth = 50;
            // Drawn on WorldXY with x from minus to plus half the width and y from 0 to the
            // length.
            var rectangle = new Rectangle3d(Plane.WorldXY, new Interval(-width / 2, width / 2), new Interval(0, height));
            var line = new LineCurve(new Point3d(-width / 2, depth, 0), new Point3d(width / 2, depth, 0));
            input.Body.Add(rectangle.ToNurbsCurve());
            input.Body.Add(line);
			// Kept for the base class, where ResetOrigin and ComputeDimension use it as the object
			// width.
			_width = width;

            // Must come after the outline curves, because GripGeometry returns the last body
            // curve.
            AddGripHelperLine();

			// New objects (Id 0) stay on WorldXY here; the base mouse handler maps them onto the
			// plane during placement.
			if (input.Id != 0)
			{
				foreach (var curve in input.Body)
				{
					curve.Transform(Transform.PlaneToPlane(Plane.WorldXY, input.Plane));
				}
			}
		}

        public override void Build(IShapeInput input)
        {
            Input = input;
            Build();
        }

        public override IShapeInput Input { get; set; } = new ChairInputDto();
    }
}
