/*
 * Draws the plan outline of a rectangular table with chairs. Build takes Length and Width from
 * SquareTableInputDto and draws the tabletop centred on the origin. It lays out one chair outline
 * of 500 by 550, starting at y=0, and computes a plane for every chair. Chairs go beside the Width
 * sides at x=±(Length/2+80+275) and beside the Length sides at y=±(Width/2+80). Each plane
 * receives a transformed copy of the chair. The whole body moves into input.Plane only when Id is
 * non-zero, and Build(IShapeInput) swaps Input before rebuilding.
 */
using System.Collections.Generic;
using Rhino.Geometry;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Plugin.Graphics;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input;
using Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input.Furniture.Table;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture.Table
{
    public class SquareTableObject : FurnitureBaseObject
    {
        public override string EnglishName => PeldatroObjectType.SquareTable.ToString();

        public override void Build()
        {

            Clear();

            var input = Input as SquareTableInputDto;
            // Body is emptied first so that repeated Builds do not accumulate curves.
            input.Body.Clear();
            var length = input.Length;
            var width = input.Width;
            //一行
            var widthCountOn = input.CountOnWidth;
            //一列
            var lengthCountOn = input.CountOnlength;
            //标准凳子宽
            int seatWidth = 550;
            //标准凳子长
            int seatLength = 500;
            int padding = 50;
            int seatHeight = 80;
            var baseRec = new Rectangle3d(Plane.WorldXY, new Interval(-length / 2, length / 2),
                new Interval(width / 2, -width / 2));
            var seatRec = new Rectangle3d(Plane.WorldXY, new Interval(-seatLength / 2, seatLength / 2),
                new Interval(0, seatWidth));
            var helper = new LineCurve(new Point3d(-seatLength / 2, seatWidth - padding, 0),
                new Point3d(seatLength / 2, seatWidth - padding, 0));

            List<Curve> originBody = new List<Curve>();
            originBody.Add(seatRec.ToNurbsCurve());

            List<Plane> targetPlane = new List<Plane>();
            if (widthCountOn > 0)
            {
                // Gap between chairs on a Width side. Example: Width 2000 with 3 chairs gives
                // (2000-1500)/4 = 125. This gap is not clamped, unlike the Length side.
                var interval = (width - widthCountOn * seatLength) /
                               (widthCountOn + 1);
                if (widthCountOn == 1)
                {
                    var centerY = -seatLength / 2;
                    // The chair centre sits 80 plus half of 550 beyond the tabletop edge. Example:
                    // Length 1600 gives x1 = -(800+80+275) = -1155.
                    var x1 = -(length / 2 + seatHeight + seatWidth / 2);
                    var x2 = length / 2 + seatHeight + seatWidth / 2;

                    var point1 = new Point3d(x1, centerY, 0);
                    var point2 = new Point3d(x2, centerY, 0);

                    var pl1 = new Plane(point1, Plane.WorldXY.XAxis, Plane.WorldXY.YAxis);
                    var pl2 = new Plane(point2, Plane.WorldXY.XAxis * 1, Plane.WorldXY.YAxis * 1);
                    targetPlane.Add(pl1);
                    targetPlane.Add(pl2);
                }
                else
                {
                    for (var i = 1; i < widthCountOn + 1; i++)
                    {
                        // Example: Width 2000, 3 chairs, gap 125 gives centerY = -875, -250 and
                        // 375 for i = 1, 2 and 3.
                        var centerY = interval + (i - 1) * seatLength + interval * (i - 1) -
                                      width / 2;
                        var x1 = -(length / 2 + seatHeight + seatWidth / 2);
                        var x2 = length / 2 + seatHeight + seatWidth / 2;

                        var point1 = new Point3d(x1, centerY, 0);
                        var point2 = new Point3d(x2, centerY, 0);

                        var pl1 = new Plane(point1, Plane.WorldXY.XAxis, Plane.WorldXY.YAxis);
                        var pl2 = new Plane(point2, Plane.WorldXY.XAxis * 1, Plane.WorldXY.YAxis * 1);
                        targetPlane.Add(pl1);
                        targetPlane.Add(pl2);
                    }
                }
            }

            if (lengthCountOn > 0)
            {
                var interval = (length - lengthCountOn * seatLength) /
                               (lengthCountOn + 1);
                // A negative gap from too many chairs becomes 0, so the chairs sit edge to edge
                // starting from the left end.
                if (interval < 0)
                {
                    interval = 0;
                }

                if (lengthCountOn == 1)
                {
                    var x = 0;
                    var y1 = width / 2 + 80;
                    var y2 = -width / 2 - 80;
                    var point1 = new Point3d(x, y1, 0);
                    var point2 = new Point3d(x, y2, 0);
                    var pl1 = new Plane(point1, Plane.WorldXY.XAxis, Plane.WorldXY.YAxis);
                    // The plane with both axes flipped turns the chair copy 180 degrees, so the
                    // lower chair extends 550 downward from y2, away from the table, while the
                    // upper chair extends upward from y1.
                    var pl2 = new Plane(point2, Plane.WorldXY.XAxis * -1, Plane.WorldXY.YAxis * -1);
                    targetPlane.Add(pl1);
                    targetPlane.Add(pl2);
                }
                else
                {
                    for (var i = 1; i < lengthCountOn + 1; i++)
                    {
                        // Example: Length 1600 with 2 chairs gives a gap of (1600-1000)/3 = 200,
                        // so x = -350 and 350, symmetric about the centre.
                        var x = interval + seatLength / 2 + (i - 1) * seatLength + interval * (i - 1) -
                                length / 2;
                        var y1 = width / 2 + 80;
                        var y2 = -width / 2 - 80;
                        var point1 = new Point3d(x, y1, 0);
                        var point2 = new Point3d(x, y2, 0);
                        var pl1 = new Plane(point1, Plane.WorldXY.XAxis, Plane.WorldXY.YAxis);
                        var pl2 = new Plane(point2, Plane.WorldXY.XAxis * -1, Plane.WorldXY.YAxis * -1);
                        targetPlane.Add(pl1);
                        targetPlane.Add(pl2);
                    }
                }
            }

            foreach (var plane in targetPlane)
            {
                var transform = Transform.PlaneToPlane(Plane.WorldXY, plane);
                // Each plane gets a fresh deep copy, so the chair outline in originBody stays at
                // the origin for the next transform.
                foreach (var curve in originBody.DeepClone())
                {

                    curve.Transform(transform);
                    input.Body.Add(curve);

                }
            }
            // The tabletop is added last, untransformed, after all the chair copies.
            input.Body.Add(baseRec.ToNurbsCurve());
            AddGripHelperLine();
            _width = length;
            

            // A shape with Id 0 keeps its body in world XY around the origin. Otherwise every
            // curve, tabletop included, is moved from world XY into input.Plane.
            if (input.Id != 0)
            {
                foreach (var body in input.Body)
                {
                    body.Transform(Transform.PlaneToPlane(Plane.WorldXY, input.Plane));
                }
            }
        }

        public override IShapeInput Input { get; set; } = new SquareTableInputDto();

        /// <summary>
        /// Input is replaced first so that Build reads the new DTO.
        /// </summary>
        public override void Build(IShapeInput input)
        {
            Input = input;
            Build();
        }
    }
}
