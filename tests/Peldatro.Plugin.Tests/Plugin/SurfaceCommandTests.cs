using System.Collections.Generic;
using System.Linq;
using Peldatro.Plugin.Graphics.Commands.Surface;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Xunit;

namespace Peldatro.Plugin.Tests.Plugin
{
    public class SurfaceCommandTests
    {
        // A face tool on the document's brep (the workspace's edit layer can't be had under Mono)
        // that keeps where each pick landed; its first pick splits the picked face at x = 1500 and
        // replaces the object, as a tool's update does.
        private class Probe : SurfaceCommandBase
        {
            private readonly RhinoDoc _doc;

            public Probe(RhinoDoc doc) : base(false) => _doc = doc;

            public List<(BrepObject Edited, Point3d Point, int Face, Vector3d Normal)> Picks { get; } = new List<(BrepObject, Point3d, int, Vector3d)>();

            public override string EnglishName => "Probe";

            protected override BrepObject EditedObject() => _doc.Objects.GetObjectList(ObjectType.Brep).OfType<BrepObject>().LastOrDefault();

            protected override void OnGetPoint(Point3d point)
            {
                Picks.Add((_brepObject, point, _componentIndex.Index, _normal));
                if (Picks.Count == 1)
                {
                    var cut = new LineCurve(new Point3d(1500, 0, -10), new Point3d(1500, 0, 3010));
                    _doc.Objects.Replace(_brepObject.Id, _brepObject.BrepGeometry.Faces[_componentIndex.Index].Split(new[] { cut }, 1));
                }
            }
        }

        [Fact]
        public void Face_tools_pick_on_the_face_under_the_cursor_of_the_brep_as_it_is_after_each_update()
        {
            var doc = new RhinoDoc();
            doc.Objects.Add(new Box(Plane.WorldXY, new Interval(0, 3000), new Interval(0, 200), new Interval(0, 3000)).ToBrep());
            var probe = new Probe(doc);
            InputScript.Clear();
            InputScript.Enqueue(new Point3d(1000, -500, 1200), new Point3d(2000, -500, 1200));

            probe.ExcuteCommand(doc);

            Assert.Equal(2, probe.Picks.Count);
            // On the wall's vertical face, not where the cursor's point is.
            Assert.True(probe.Picks[0].Point.DistanceTo(new Point3d(1000, 0, 1200)) < 1e-6);
            Assert.True(probe.Picks[0].Normal.IsParallelTo(-Vector3d.YAxis) == 1);
            // The second pick is on the split brep, on the piece beyond the cut.
            var edited = probe.Picks[1].Edited;
            Assert.Same(doc.Objects.Find(edited.Id), edited);
            Assert.True(probe.Picks[1].Point.DistanceTo(new Point3d(2000, 0, 1200)) < 1e-6);
            Assert.True(edited.BrepGeometry.Faces[probe.Picks[1].Face].GetBoundingBox(true).Min.X > 1499);
        }
    }
}
