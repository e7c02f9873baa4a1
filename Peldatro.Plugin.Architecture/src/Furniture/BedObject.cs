/*
 * Draws a bed symbol as flat curves in the world XY plane from the input's Width and Length. Build
 * clears state, regenerates the whole Body list on every call and picks one of two inner outlines
 * by width. For an input with a nonzero Id it then moves every Body curve onto the input's plane.
 * Build(IShapeInput) stores the input first, so both entry points run the same path.
 */
namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture
{
    /// <summary>
    /// 床
    /// </summary>
    public class BedObject : FurnitureBaseObject
    {
        public override string EnglishName => Enum.GetName(typeof(PeldatroObjectType), PeldatroObjectType.Bed);
        public override IShapeInput Input { get; set; } = new BedInputDto();

        public override void Build()
        {
            Clear();
            // Input must be a BedInputDto: for any other type the as cast gives null and the next
            // line throws a NullReferenceException.
            BedInputDto input = Input as BedInputDto;
            // Body is replaced with a new list, so curves from earlier calls are not carried into
            // this outline.
            input.Body = new List<Curve>();
            // Width runs along X centred on zero and Length along Y from zero; integer halving
            // truncates, so a width of 1501 gives x from -750 to 750.
            int length = input.Length, width = input.Width;
            // 线宽
            int lineWidth = 30;
            // 靠枕与边界距离
            int pillowDis = 35;
            // 靠枕高度
            int pillowHeight = 340;
            // 扶手厚度，离床间距
            int handrail = 60, handrailWidth = 335;
            // 床间距床尾距离
            int distance = 1300;
            // 洗漱台宽度
            int wash = 210;
            var bodyRect = new Rectangle3d(Plane.WorldXY, new Interval(-width / 2, width / 2), new Interval(0, length));
            input.Body.Add(bodyRect.ToNurbsCurve());
            var bottomLine = new LineCurve(new Point3d(-width / 2, lineWidth, 0), new Point3d(width / 2, lineWidth, 0));
            // The pillow and handrail lines share the inner x value -(width/2 - 395) and the y
            // levels 405, 465 and 800 summed from the constants above; for width 1200 that x is
            // -205.
            var pillowUpLine = new LineCurve(new Point3d(-(width / 2 - handrail - handrailWidth), lineWidth + pillowDis + pillowHeight, 0), new Point3d(width / 2, lineWidth + pillowDis + pillowHeight, 0));
            var handrailUpLine = new LineCurve(new Point3d(-(width / 2 - handrail - handrailWidth), lineWidth + pillowDis + pillowHeight + handrail, 0), new Point3d(width / 2, lineWidth + pillowDis + pillowHeight + handrail, 0));
            var handrailLeftLine = new LineCurve(new Point3d(-width / 2, lineWidth + pillowDis + pillowHeight + handrail + handrailWidth, 0), new Point3d(-(width / 2 - handrail - handrailWidth), lineWidth + pillowDis + pillowHeight + handrail + handrailWidth, 0));
            var pillowRightLine = new LineCurve(new Point3d(-(width / 2 - handrail - handrailWidth), lineWidth + pillowDis + pillowHeight, 0), new Point3d(-(width / 2 - handrail - handrailWidth), lineWidth + pillowDis + pillowHeight + handrail + handrailWidth, 0));
            // Diagonal from the outer left edge at y 800 down to the inner corner at (-(width/2 -
            // 395), 405), crossing the box closed by the handrail and pillow lines.
            var leftDownLine = new LineCurve(new Point3d(-(width / 2), lineWidth + pillowDis + pillowHeight + handrail + handrailWidth, 0), new Point3d(-(width / 2 - handrail - handrailWidth), lineWidth + pillowDis + pillowHeight, 0));
            // Widths below 1300 get one continuous inner polyline; wider beds split it around x =
            // 0 with a 60-unit gap.
            if (width < distance)
            {
                // For width 1200 the points are (-265,465), (-390,465), (-390,65), (390,65),
                // (390,405), so the outline sits 210 inside each side edge.
                Polyline pillowXishouTai = new Polyline(new List<Point3d>
                {
                    new Point3d(-(width / 2 - handrail - handrailWidth) - handrail, lineWidth + pillowDis + pillowHeight + handrail, 0),
                    new Point3d(-(width / 2 - wash), lineWidth + pillowDis + pillowHeight + handrail, 0),
                    new Point3d(-(width / 2 - wash),lineWidth + pillowDis, 0),
                    new Point3d(width / 2-wash,lineWidth + pillowDis, 0),
                    new Point3d(width / 2-wash,lineWidth + pillowDis + pillowHeight, 0),
                });
                input.Body.Add(pillowXishouTai.ToPolylineCurve());
            }
            else
            {
                int windowWidth = 60;
                // Chosen so the right piece ends at width/2 - wash, the same x as in the narrow
                // case: for width 1600, 800 - 210 - 30 = 560, so that piece runs from x 30 to 590
                // while the left one stops at -30.
                int wallAndWash = width / 2 - wash - windowWidth / 2;
                Polyline pillowXishouTai = new Polyline(new List<Point3d>
                {
                    new Point3d(-(width / 2 - handrail - handrailWidth) - handrail, lineWidth + pillowDis + pillowHeight + handrail, 0),
                    new Point3d(-(width / 2 - wash), lineWidth + pillowDis + pillowHeight + handrail, 0),
                    new Point3d(-(width / 2 - wash),lineWidth + pillowDis, 0),
                    new Point3d(-(windowWidth/2),lineWidth + pillowDis, 0),
                    new Point3d(-(windowWidth/2),lineWidth + pillowDis + pillowHeight, 0),
                });

                input.Body.Add(pillowXishouTai.ToPolylineCurve());
                Polyline wallInDesk = new Polyline(new List<Point3d>
                {
                    new Point3d((windowWidth/2),lineWidth + pillowDis + pillowHeight, 0),
                    new Point3d((windowWidth/2),lineWidth + pillowDis, 0),
                    new Point3d(windowWidth/2+ wallAndWash,lineWidth + pillowDis, 0),
                    new Point3d(windowWidth/2+ wallAndWash,lineWidth + pillowDis + pillowHeight, 0)
                });

                input.Body.Add(wallInDesk.ToPolylineCurve());
            }
            input.Body.Add(bottomLine);
            input.Body.Add(pillowUpLine);
            input.Body.Add(handrailUpLine);
            input.Body.Add(handrailLeftLine);
            input.Body.Add(pillowRightLine);
            input.Body.Add(leftDownLine);
            AddGripHelperLine();
            _previewGeometries.Clear();
            _width = width;
            // With Id 0 the curves stay at the world origin; otherwise this runs after every curve
            // is in Body, so the whole outline is mapped from WorldXY onto input.Plane together.
            if (input.Id != 0)
            {
                foreach (var item in input.Body)
                {
                    item.Transform(Transform.PlaneToPlane(Plane.WorldXY, input.Plane));
                }
            }
        }

        public override void Build(IShapeInput input)
        {
            Input = input;
            Build();
        }
    } 
}
