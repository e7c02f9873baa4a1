// Stand-in for the document objects of RhinoCommon (Rhino.DocObjects: RhinoObject and its kinds,
// the object event args), which Rhino3dm does not hold (see README.md, "Stand-ins").
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.DocObjects.Custom;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
    /// <summary>
    /// An object of the document: its geometry, attributes and state.
    /// </summary>
    public class RhinoObject
    {
        private CustomObjectGrips _grips;

        internal RhinoObject(RhinoDoc document, GeometryBase geometry, ObjectAttributes attributes)
        {
            Document = document;
            Geometry = geometry;
            Attributes = attributes ?? new ObjectAttributes();
            Id = Guid.NewGuid();
        }

        public Guid Id { get; internal set; }

        public RhinoDoc Document { get; }

        public GeometryBase Geometry { get; internal set; }

        public ObjectAttributes Attributes { get; internal set; }

        public string Name => Attributes.Name;

        public bool IsDeleted { get; internal set; }

        public bool IsLocked { get; internal set; }

        public bool IsSelected { get; internal set; }

        public int Select(bool on) => Document.Objects.Select(Id, on) ? 1 : 0;

        public bool IsHighlighted { get; private set; }

        public List<ComponentIndex> HighlightedSubObjects { get; } = new List<ComponentIndex>();

        /// <summary>
        /// Geometry types left out of this switch, such as a surface, point cloud or SubD, give
        /// None here, whereas RhinoCommon reports their own object type.
        /// </summary>
        public ObjectType ObjectType => Geometry switch
        {
            Brep => ObjectType.Brep,
            Extrusion => ObjectType.Extrusion,
            Curve => ObjectType.Curve,
            Mesh => ObjectType.Mesh,
            Hatch => ObjectType.Hatch,
            Point => ObjectType.Point,
            AnnotationBase => ObjectType.Annotation,
            InstanceReferenceGeometry => ObjectType.InstanceReference,
            _ => ObjectType.None
        };

        public bool GripsOn
        {
            get => _grips != null && _grips.Enabled;
            // Without custom grips, setting this does nothing here, unlike RhinoCommon, where
            // turning grips on shows the object's standard grips.
            set
            {
                if (_grips != null)
                {
                    _grips.Enabled = value;
                }
            }
        }

        public bool GripsSelected => _grips != null && _grips.Grips.Any(g => g.IsSelected);

        public void EnableCustomGrips(CustomObjectGrips customGrips)
        {
            _grips = customGrips;
            if (customGrips != null)
            {
                customGrips.Owner = this;
                customGrips.Enabled = true;
            }
        }

        public int[] GetGroupList()
        {
            return Document.Groups.GroupsOf(Id);
        }

        public int Highlight(bool enable)
        {
            IsHighlighted = enable;
            return 1;
        }

        public bool HighlightSubObject(ComponentIndex componentIndex, bool highlight)
        {
            HighlightedSubObjects.RemoveAll(c => c.ComponentIndexType == componentIndex.ComponentIndexType && c.Index == componentIndex.Index);
            if (highlight)
            {
                HighlightedSubObjects.Add(componentIndex);
            }

            return true;
        }

        internal static RhinoObject Create(RhinoDoc document, GeometryBase geometry, ObjectAttributes attributes)
        {
            // Only breps and curves get their own subclass here; RhinoCommon also gives meshes,
            // points and other kinds their own object classes.
            return geometry switch
            {
                Brep => new BrepObject(document, geometry, attributes),
                Curve => new CurveObject(document, geometry, attributes),
                _ => new RhinoObject(document, geometry, attributes)
            };
        }
    }

    public class BrepObject : RhinoObject
    {
        internal BrepObject(RhinoDoc document, GeometryBase geometry, ObjectAttributes attributes) : base(document, geometry, attributes)
        {
        }

        public Brep BrepGeometry => (Brep)Geometry;
    }

    public class CurveObject : RhinoObject
    {
        internal CurveObject(RhinoDoc document, GeometryBase geometry, ObjectAttributes attributes) : base(document, geometry, attributes)
        {
        }
    }

    public class InstanceDefinition
    {
        internal InstanceDefinition(int index, string name, Point3d basePoint, IEnumerable<GeometryBase> geometry, IEnumerable<ObjectAttributes> attributes)
        {
            Index = index;
            Name = name;
            BasePoint = basePoint;
            Geometry = geometry.ToList();
            Attributes = attributes?.ToList() ?? new List<ObjectAttributes>();
        }

        public int Index { get; }

        public Guid Id { get; } = Guid.NewGuid();

        public string Name { get; }

        public Point3d BasePoint { get; }

        public List<GeometryBase> Geometry { get; }

        public List<ObjectAttributes> Attributes { get; }

        public bool IsDeleted { get; internal set; }
    }

    public class RhinoObjectEventArgs : EventArgs
    {
        internal RhinoObjectEventArgs(RhinoObject theObject)
        {
            TheObject = theObject;
        }

        public RhinoObject TheObject { get; }
    }

    public class RhinoReplaceObjectEventArgs : EventArgs
    {
        internal RhinoReplaceObjectEventArgs(RhinoObject oldObject, RhinoObject newObject)
        {
            OldRhinoObject = oldObject;
            NewRhinoObject = newObject;
        }

        public RhinoObject OldRhinoObject { get; }

        public RhinoObject NewRhinoObject { get; }
    }

    public class RhinoObjectSelectionEventArgs : EventArgs
    {
        internal RhinoObjectSelectionEventArgs(RhinoDoc document, bool selected, RhinoObject[] objects)
        {
            Document = document;
            Selected = selected;
            RhinoObjects = objects;
        }

        public RhinoDoc Document { get; }

        public bool Selected { get; }

        public RhinoObject[] RhinoObjects { get; }
    }

    public class RhinoDeselectAllObjectsEventArgs : EventArgs
    {
    }

    /// <summary>
    /// These properties have no setter or constructor here, so they keep their defaults (null, a
    /// default Transform, false), while RhinoCommon fills them.
    /// </summary>
    public class RhinoTransformObjectsEventArgs : EventArgs
    {
        public RhinoObject[] Objects { get; }

        public Transform Transform { get; }

        public bool ObjectsWillBeCopied { get; }
    }
}
