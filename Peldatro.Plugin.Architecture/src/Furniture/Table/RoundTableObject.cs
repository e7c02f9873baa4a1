/*
 * Builds the plan outline of a round table with chairs spaced evenly around it. The outline is a
 * circle of the input radius at the world origin, plus one copy of a two-curve chair symbol per
 * chair, each turned to face the table. Build clears the input's Body first, so repeated calls do
 * not pile up curves, and an input with a nonzero Id is finally moved from world XY onto its
 * stored Plane.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input;
using Rhino.Geometry;
using Serilog;
using IShape = Peldatro.Abstract.IShape;
using Peldatro.Plugin.Graphics.Interfaces;
using Peldatro.Plugin.Graphics;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture;
using Rhino.Geometry.Collections;
using Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input.Furniture.Table;
using Rhino.Input.Custom;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture.Table;

public class RoundTableObject : FurnitureBaseObject
{
    #region 构造相关

    public override IShapeInput Input { get; set; } =
        new RoundTableInputDto();

    public override string EnglishName =>
        Enum.GetName(typeof(PeldatroObjectType), PeldatroObjectType.RoundTable);

    #endregion

    #region 建模相关

    public override void Build()
    {
        Clear();

        // If Input is not a RoundTableInputDto, this cast yields null and the Body access below
        // throws.
        var furnitureInput =
            Input as RoundTableInputDto;

        furnitureInput!.Body.Clear();

        var radius = furnitureInput.Radius;
        var chairsCount = furnitureInput.ChairsCount;
        var chairsWidth = furnitureInput.ChairsWidth;
        var chairsLength = furnitureInput.ChairsLength;
        var blankLength = 50;
        var chairMoveOut = 50; //椅子向外移动的最小距离：最大值确定为 桌子半径+空白距离 - 椅子长度 / 2

        var circle = new Circle(Plane.WorldXY, radius);

        //背景墙目前放椅子正中心
        var sntChairBackRectangle = new Rectangle3d(
            Plane.WorldXY,
            new Interval(-chairsLength / 2, chairsLength / 2),
            new Interval(0, chairsWidth));
        var sntChairBottomLine = new LineCurve(
            new Point3d(-chairsLength / 2, chairsWidth - 50, 0),
            new Point3d(chairsLength / 2, chairsWidth - 50, 0));

        // 椅子的样式由两个部分构成
        var sbChairStyleList = new List<Curve>();
        sbChairStyleList.Add(sntChairBackRectangle.ToNurbsCurve());
        sbChairStyleList.Add(sntChairBottomLine);

        var sbChairPlaneList = new List<Plane>();

        if (chairsCount > 0)
        {
            for (var i = 0; i < chairsCount; i++)
            {
                // Chair i sits at angle i·2π/n on a ring 50 beyond the table edge; for example, n
                // = 4 and radius 500 put chair 1 at (0, 550).
                var unit = i * 2 * Math.PI / chairsCount;
                var chairOrigin = new Point3d(
                    (radius + blankLength) *
                    Math.Cos(unit),
                    (radius + blankLength) *
                    Math.Sin(unit),
                    0);

                var chairOriginVector = new Vector3d(chairOrigin);
                chairOriginVector.Unitize();

                var xAxis = chairOriginVector;
                // Radial × world Z gives the tangent, which the plane takes as X, with the radial
                // direction as Y, so the symbol's depth points away from the table; for chair 1,
                // tangent (1,0,0) and radial (0,1,0).
                var yAxis = Vector3d.CrossProduct(
                    xAxis,
                    Plane.WorldXY.ZAxis);

                var newPlane = new Plane(chairOrigin, yAxis, xAxis);
                sbChairPlaneList.Add(newPlane);
            }
        }

        foreach (var item in sbChairPlaneList)
        {
            var transform =
                Transform.PlaneToPlane(Plane.WorldXY, item);
            // Each chair needs its own deep copy because Transform changes curves in place.
            var newChairList = sbChairStyleList.DeepClone();
            foreach (var newChair in newChairList)
            {
                newChair.Transform(transform);
            }

            furnitureInput.Body.AddRange(newChairList);
        }

        furnitureInput.Body.Add(circle.ToNurbsCurve());

        AddGripHelperLine();

        // Radius 500 and ChairsLength 400 give a width of 1000 + 800 + 100 = 1900.
        _width = radius * 2 + chairsLength * 2 + blankLength * 2;

        if (furnitureInput.Id != 0)
        {
            foreach (var item in furnitureInput.Body)
            {
                item.Transform(Transform.PlaneToPlane(Plane.WorldXY, furnitureInput.Plane));
            }
        }
    }

    public override void Build(IShapeInput input)
    {
        Input = input;
        Build();
    }

    #endregion


}
