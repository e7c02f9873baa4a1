// Stand-in for RhinoCommon's Rhino.DocObjects.ObjRef (see README.md, "Stand-ins").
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

        public RhinoObject Object() => _object;

        /// <summary>
        /// Rhino also gives brep edges.
        /// </summary>
        public Curve Curve() => _object.Geometry as Curve;
    }
}
