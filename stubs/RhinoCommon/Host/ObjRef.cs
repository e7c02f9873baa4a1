// Stand-in for RhinoCommon's Rhino.DocObjects.ObjRef (see README.md, "Stand-ins").
using System;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
    public class ObjRef
    {
        private readonly RhinoObject _object;

        public ObjRef(RhinoObject rhinoObject)
        {
            _object = rhinoObject;
        }

        public Guid ObjectId => _object.Id;

        public RhinoObject Object() => _object;

        public GeometryBase Geometry() => _object.Geometry;

        public Curve Curve() => _object.Geometry as Curve;

        public Brep Brep() => _object.Geometry as Brep;
    }
}
