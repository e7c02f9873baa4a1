/*
 * Draws a plan-view TV cabinet symbol as Rhino curves in the input DTO's Body list. Build reads
 * Length and Width from Input and redraws Body around the origin in world XY. For a nonzero Id, it
 * then moves each Body curve onto input.Plane. Build(IShapeInput) stores a new input and reruns
 * Build.
 */
using System;
using System.Collections.Generic;
using Peldatro.Abstract;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture
{
    public class TVCabinetObject : FurnitureBaseObject
    {
        /// <summary>
        /// Returns the enum member name itself, "TVCabinet".
        /// </summary>
        public override string EnglishName => Enum.GetName(typeof(Abstract.Enum.PeldatroObjectType), Abstract.Enum.PeldatroObjectType.TVCabinet);

        public override void Build()
        {
            Clear();
            // The as-cast gives null when Input is another DTO type, and the next line then throws
            // NullReferenceException.
            var input = Input as Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input.Furniture.TVCabinetInputDto;
            // Clearing first keeps repeated Build calls from stacking old curves under the new
            // ones.
            input.Body.Clear();
            var length = input.Length;
            var width = input.Width;

            //底柜
            var bottomCabinet = new Rhino.Geometry.Rectangle3d(
                Rhino.Geometry.Plane.WorldXY,
                new Rhino.Geometry.Interval(-length / 2, length / 2),
                new Rhino.Geometry.Interval(0, width));

            //顶柜
            var topCabinetDepth = 400;
            var topCabinetGap = 65;
            var topCabinetThickness = 50;
            var topCabinetTop = 40;
            var topCabinetHeight = 15;
            var topCabinetBottom = topCabinetTop + topCabinetHeight;
            var topCabinetWidth = 55;
            // The upper part has a fixed size whatever Length and Width are: x runs ±515 (400 + 65
            // + 50) and y runs from 55 to 110.
            var topCabinet = new Rhino.Geometry.Rectangle3d(
                Rhino.Geometry.Plane.WorldXY,
                new Rhino.Geometry.Interval(-(topCabinetDepth + topCabinetGap + topCabinetThickness), topCabinetDepth + topCabinetGap + topCabinetThickness),
                new Rhino.Geometry.Interval(topCabinetBottom, topCabinetBottom + topCabinetWidth)
                );

            var topCabinetLeftPoint = new Rhino.Geometry.Point3d(-(topCabinetDepth + topCabinetGap), topCabinetTop + topCabinetHeight, 0);
            // The left connector drops from the upper rectangle's lower edge to the base line
            // through (-465, 55), (-465, 40) and (-400, 0).
            var topCabinetLeft = new Rhino.Geometry.Polyline(new List<Rhino.Geometry.Point3d>
            {
                topCabinetLeftPoint,
                new Rhino.Geometry.Point3d(-(topCabinetDepth + topCabinetGap), topCabinetTop, 0),
                new Rhino.Geometry.Point3d(new Rhino.Geometry.Point3d(-topCabinetDepth, 0, 0))
            });

            var topCabinetRightPoint = new Rhino.Geometry.Point3d(topCabinetDepth + topCabinetGap, topCabinetTop + topCabinetHeight, 0);
            // Mirror of the left connector: (465, 55), (465, 40), (400, 0).
            var topCabinetRight = new Rhino.Geometry.Polyline(new List<Rhino.Geometry.Point3d>
            {
                topCabinetRightPoint,
                new Rhino.Geometry.Point3d(topCabinetDepth + topCabinetGap, topCabinetTop, 0),
                new Rhino.Geometry.Point3d(new Rhino.Geometry.Point3d(topCabinetDepth, 0, 0))
            });

            // Joins both connectors at their bend, y = 40, from x = -465 to 465.
            var topCabinetMiddleLine = new Rhino.Geometry.LineCurve(
                new Rhino.Geometry.Point3d(-(topCabinetDepth + topCabinetGap), topCabinetTop, 0),
                new Rhino.Geometry.Point3d(topCabinetDepth + topCabinetGap, topCabinetTop, 0));


            // Only this first curve, the base, depends on the input Length and Width.
            input.Body.Add(bottomCabinet.ToNurbsCurve());
            input.Body.Add(topCabinet.ToNurbsCurve());
            input.Body.Add(topCabinetLeft.ToNurbsCurve());
            input.Body.Add(topCabinetRight.ToNurbsCurve());
            input.Body.Add(topCabinetMiddleLine);

            AddGripHelperLine();

            // _width takes Length, the x span of the base.
            _width = length;

            // With Id 0 the curves stay at the origin. Any other Id maps them from WorldXY onto
            // input.Plane.
            if (input.Id != 0)
            {
                foreach (var cur in input.Body)
                {
                    cur.Transform(Rhino.Geometry.Transform.PlaneToPlane(Rhino.Geometry.Plane.WorldXY, input.Plane));
                }
            }
        }

        public override void Build(IShapeInput input)
        {
            // Input has to be set before Build, which reads it through the cast.
            Input = input;
            Build();
        }

        public override IShapeInput Input { get; set; } = new Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input.Furniture.TVCabinetInputDto();
    }
}
