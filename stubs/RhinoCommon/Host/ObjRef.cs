// Stand-in for RhinoCommon's Rhino.DocObjects.ObjRef (see README.md, "Stand-ins").
using Rhino.Geometry;

namespace Rhino.DocObjects
{
    public class ObjRef
    {
        private readonly GeometryBase _geometry;

        public ObjRef(GeometryBase geometry)
        {
            _geometry = geometry;
        }

        public Curve Curve() => _geometry as Curve;

        public GeometryBase Geometry() => _geometry;
    }
}
