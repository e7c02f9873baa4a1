// Stand-in for RhinoCommon's RhinoDoc and its tables (Rhino.DocObjects.Tables), which Rhino3dm
// does not hold (see README.md, "Stand-ins"): the document keeps its objects, layers, views and the
// other tables in memory, and raises the document's static events as the host does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;
using Rhino.Render;

namespace Rhino
{
    public class DocumentEventArgs : EventArgs
    {
        internal DocumentEventArgs(RhinoDoc document)
        {
            Document = document;
        }

        public RhinoDoc Document { get; }
    }

    public class RhinoDoc
    {
        private static RhinoDoc _activeDoc;
        private static uint _serialNumbers;

        public RhinoDoc()
        {
            RuntimeSerialNumber = ++_serialNumbers;
            Objects = new ObjectTable(this);
            Layers = new LayerTable();
            Views = new ViewTable(this);
            Groups = new GroupTable();
            HatchPatterns = new HatchPatternTable();
            InstanceDefinitions = new InstanceDefinitionTable();
            Linetypes = new LinetypeTable();
            Materials = new MaterialTable();
            NamedConstructionPlanes = new NamedConstructionPlaneTable();
            RenderMaterials = new RenderMaterialTable();
        }

        /// <summary>
        /// The open document; the host always has one.
        /// </summary>
        public static RhinoDoc ActiveDoc
        {
            get
            {
                // The first read creates the document and raises ActiveDocumentChanged from inside
                // the getter; Rhino's getter creates no document.
                if (_activeDoc == null)
                {
                    _activeDoc = new RhinoDoc();
                    ActiveDocumentChanged?.Invoke(null, new DocumentEventArgs(_activeDoc));
                }

                return _activeDoc;
            }
        }

        public uint RuntimeSerialNumber { get; }

        public ObjectTable Objects { get; }

        public LayerTable Layers { get; }

        public ViewTable Views { get; }

        public GroupTable Groups { get; }

        public HatchPatternTable HatchPatterns { get; }

        public InstanceDefinitionTable InstanceDefinitions { get; }

        public LinetypeTable Linetypes { get; }

        public MaterialTable Materials { get; }

        public NamedConstructionPlaneTable NamedConstructionPlanes { get; }

        public RenderMaterialTable RenderMaterials { get; }

        /// <summary>
        /// Nothing records undo here, so this flag has no effect and ClearRedoRecords has nothing
        /// to clear; in Rhino they govern the document's undo and redo stacks.
        /// </summary>
        public bool UndoRecordingEnabled { get; set; } = true;

        public void ClearRedoRecords()
        {
        }

        public static event EventHandler<DocumentEventArgs> ActiveDocumentChanged;
        /// <summary>
        /// Nothing in RhinoDoc raises CloseDocument, DeselectAllObjects or BeforeTransformObjects,
        /// so their handlers never run here; Rhino raises them when a document closes, when all
        /// objects are deselected and before objects are transformed.
        /// </summary>
        public static event EventHandler<DocumentEventArgs> CloseDocument;
        public static event EventHandler<RhinoObjectEventArgs> AddRhinoObject;
        public static event EventHandler<RhinoObjectEventArgs> DeleteRhinoObject;
        public static event EventHandler<RhinoReplaceObjectEventArgs> ReplaceRhinoObject;
        public static event EventHandler<RhinoObjectSelectionEventArgs> SelectObjects;
        public static event EventHandler<RhinoObjectSelectionEventArgs> DeselectObjects;
        public static event EventHandler<RhinoDeselectAllObjectsEventArgs> DeselectAllObjects;
        public static event EventHandler<RhinoTransformObjectsEventArgs> BeforeTransformObjects;

        internal void RaiseAdd(RhinoObject o) => AddRhinoObject?.Invoke(this, new RhinoObjectEventArgs(o));

        internal void RaiseDelete(RhinoObject o) => DeleteRhinoObject?.Invoke(this, new RhinoObjectEventArgs(o));

        internal void RaiseReplace(RhinoObject oldObject, RhinoObject newObject) => ReplaceRhinoObject?.Invoke(this, new RhinoReplaceObjectEventArgs(oldObject, newObject));

        internal void RaiseSelect(bool selected, RhinoObject[] objects)
        {
            if (objects.Length > 0)
            {
                (selected ? SelectObjects : DeselectObjects)?.Invoke(this, new RhinoObjectSelectionEventArgs(this, selected, objects));
            }
        }
    }
}

namespace Rhino.DocObjects.Tables
{
    public class ObjectTable : IEnumerable<RhinoObject>
    {
        private readonly RhinoDoc _doc;
        private readonly List<RhinoObject> _objects = new List<RhinoObject>();

        internal ObjectTable(RhinoDoc doc)
        {
            _doc = doc;
        }

        public Guid Add(GeometryBase geometry) => Add(geometry, null);

        public Guid Add(GeometryBase geometry, ObjectAttributes attributes)
        {
            if (geometry == null)
            {
                return Guid.Empty;
            }

            var rhinoObject = RhinoObject.Create(_doc, geometry, attributes?.Duplicate());
            _objects.Add(rhinoObject);
            _doc.RaiseAdd(rhinoObject);
            return rhinoObject.Id;
        }

        public Guid AddCurve(Curve curve, ObjectAttributes attributes) => Add(curve, attributes);

        public Guid AddInstanceObject(int instanceDefinitionIndex, Transform instanceXform, ObjectAttributes attributes)
        {
            var definition = _doc.InstanceDefinitions[instanceDefinitionIndex];
            if (definition == null)
            {
                return Guid.Empty;
            }

            return Add(new InstanceReferenceGeometry(definition.Id, instanceXform), attributes);
        }

        public RhinoObject Find(Guid id) => _objects.FirstOrDefault(o => o.Id == id);

        public RhinoObject FindId(Guid id) => Find(id);

        public RhinoObject[] FindByLayer(Layer layer) => layer == null ? Array.Empty<RhinoObject>() : _objects.Where(o => o.Attributes.LayerIndex == layer.Index).ToArray();

        public IEnumerable<RhinoObject> GetObjectList(ObjectType typeFilter)
        {
            return _objects.Where(o => (o.ObjectType & typeFilter) != 0).ToList();
        }

        public bool Replace(Guid objectId, GeometryBase geometry)
        {
            var old = Find(objectId);
            if (old == null)
            {
                return false;
            }

            var replacement = RhinoObject.Create(_doc, geometry, old.Attributes);
            replacement.Id = old.Id;
            _objects[_objects.IndexOf(old)] = replacement;
            old.IsDeleted = true;
            _doc.RaiseReplace(old, replacement);
            return true;
        }

        public bool Delete(Guid objectId, bool quiet) => Delete(Find(objectId), quiet, false);

        public bool Delete(ObjRef objref, bool quiet, bool ignoreModes) => Delete(objref?.Object(), quiet, ignoreModes);

        /// <summary>
        /// A locked object stays, unless ignoreModes.
        /// </summary>
        public bool Delete(RhinoObject obj, bool quiet, bool ignoreModes)
        {
            if (obj == null || !_objects.Contains(obj) || (obj.IsLocked && !ignoreModes))
            {
                return false;
            }

            // The object goes with no undo record, so nothing can bring it back, unlike Rhino,
            // where Undo restores a deleted object.
            _objects.Remove(obj);
            obj.IsDeleted = true;
            _doc.RaiseDelete(obj);
            return true;
        }

        public int Delete(IEnumerable<Guid> objectIds, bool quiet)
        {
            return objectIds.ToList().Count(id => Delete(id, quiet));
        }

        public bool Delete(RhinoObject obj) => Delete(obj, true, false);

        public bool Lock(Guid objectId, bool ignoreLayerMode) => SetLock(objectId, true);

        public bool Unlock(RhinoObject obj, bool ignoreLayerMode) => obj != null && SetLock(obj.Id, false);

        public bool Unlock(Guid objectId, bool ignoreLayerMode) => SetLock(objectId, false);

        private bool SetLock(Guid objectId, bool locked)
        {
            var obj = Find(objectId);
            if (obj == null)
            {
                return false;
            }

            obj.IsLocked = locked;
            return true;
        }

        public bool Select(Guid objectId, bool select)
        {
            var obj = Find(objectId);
            if (obj == null || obj.IsSelected == select)
            {
                return false;
            }

            obj.IsSelected = select;
            _doc.RaiseSelect(select, new[] { obj });
            return true;
        }

        public int Select(IEnumerable<Guid> objectIds, bool select) => objectIds.ToList().Count(id => Select(id, select));

        public IEnumerator<RhinoObject> GetEnumerator() => _objects.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class LayerTable : IEnumerable<Layer>
    {
        private readonly List<Layer> _layers = new List<Layer>();
        private readonly HashSet<int> _deleted = new HashSet<int>();

        public Layer this[int index] => index >= 0 && index < _layers.Count ? _layers[index] : null;

        private IEnumerable<Layer> Live => _layers.Where(l => !_deleted.Contains(l.Index));

        /// <summary>
        /// Returns the new layer's index, or -1 when a sibling of that name exists.
        /// </summary>
        public int Add(Layer layer)
        {
            if (string.IsNullOrEmpty(layer.Name) || Find(layer.ParentLayerId, layer.Name, -1) >= 0)
            {
                return -1;
            }

            if (layer.Id == Guid.Empty)
            {
                layer.Id = Guid.NewGuid();
            }

            layer.Index = _layers.Count;
            _layers.Add(layer);
            return layer.Index;
        }

        /// <summary>
        /// Deletes the layer and the layers under it.
        /// </summary>
        public bool Delete(int layerIndex, bool quiet)
        {
            var layer = this[layerIndex];
            if (layer == null || !_deleted.Add(layerIndex))
            {
                return false;
            }

            foreach (var child in Children(layer))
            {
                Delete(child.Index, quiet);
            }

            return true;
        }

        public bool Delete(Layer layer) => layer != null && Delete(layer.Index, true);

        public int Find(Guid parentId, string layerName, int notFoundReturnValue)
        {
            return Live.FirstOrDefault(l => l.Name == layerName && l.ParentLayerId == parentId)?.Index ?? notFoundReturnValue;
        }

        public Layer FindIndex(int index) => this[index];

        /// <summary>
        /// The index of the layer at a path of names joined by "::".
        /// </summary>
        public int FindByFullPath(string layerPath, int notFoundReturnValue)
        {
            var parent = Guid.Empty;
            var index = notFoundReturnValue;
            foreach (var name in layerPath.Split(new[] { "::" }, StringSplitOptions.None))
            {
                index = Find(parent, name, notFoundReturnValue);
                if (index == notFoundReturnValue)
                {
                    return notFoundReturnValue;
                }

                parent = this[index].Id;
            }

            return index;
        }

        internal string PathOf(Layer layer)
        {
            var parent = Live.FirstOrDefault(l => l.Id == layer.ParentLayerId && layer.ParentLayerId != Guid.Empty);
            return parent == null ? layer.Name : PathOf(parent) + "::" + layer.Name;
        }

        internal Layer[] Children(Layer layer)
        {
            return Live.Where(l => l.ParentLayerId == layer.Id && layer.Id != Guid.Empty).ToArray();
        }

        public IEnumerator<Layer> GetEnumerator() => Live.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ViewTable : IEnumerable<RhinoView>
    {
        private readonly RhinoDoc _doc;
        private readonly List<RhinoView> _views = new List<RhinoView>();

        internal ViewTable(RhinoDoc doc)
        {
            _doc = doc;
            ActiveView = Add("Top", DefinedViewportProjection.Top, new System.Drawing.Rectangle(0, 0, 800, 600), false);
        }

        public RhinoView ActiveView { get; set; }

        public RhinoView Add(string title, DefinedViewportProjection projection, System.Drawing.Rectangle position, bool floating)
        {
            var view = new RhinoView(_doc, title, projection, position, floating);
            _views.Add(view);
            return view;
        }

        internal void Remove(RhinoView view)
        {
            _views.Remove(view);
            if (ActiveView == view)
            {
                ActiveView = _views.FirstOrDefault();
            }
        }

        public RhinoView[] GetViewList(bool includeStandardViews, bool includePageViews)
        {
            // No page views exist here, so includePageViews has no effect; in Rhino it adds the
            // layout views to the list.
            return includeStandardViews ? _views.ToArray() : Array.Empty<RhinoView>();
        }

        public void Redraw()
        {
            _views.ForEach(v => v.Redraw());
        }

        public IEnumerator<RhinoView> GetEnumerator() => _views.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class GroupTable
    {
        // Rhino3dm's groups can only be made by a 3dm file's group table.
        private readonly FileIO.File3dm _file = new FileIO.File3dm();
        private readonly Dictionary<int, List<Guid>> _members = new Dictionary<int, List<Guid>>();

        public int Add(string groupName, IEnumerable<Guid> objectIds)
        {
            var index = _file.AllGroups.AddGroup();
            _file.AllGroups.FindIndex(index).Name = groupName;
            _members[index] = objectIds?.ToList() ?? new List<Guid>();
            return index;
        }

        public bool AddToGroup(int groupIndex, Guid objectId)
        {
            if (!_members.TryGetValue(groupIndex, out var members))
            {
                return false;
            }

            members.Add(objectId);
            return true;
        }

        public bool Delete(int groupIndex) => _members.Remove(groupIndex);

        public bool Delete(Group group) => group != null && Delete(group.Index);

        public Group FindName(string groupName)
        {
            var group = _file.AllGroups.FindName(groupName);
            return group != null && _members.ContainsKey(group.Index) ? group : null;
        }

        internal int[] GroupsOf(Guid objectId) => _members.Where(m => m.Value.Contains(objectId)).Select(m => m.Key).ToArray();
    }

    public class HatchPatternTable : IEnumerable<HatchPattern>
    {
        private readonly List<HatchPattern> _patterns = new List<HatchPattern>();

        public int Add(HatchPattern pattern)
        {
            if (pattern == null || string.IsNullOrEmpty(pattern.Name) || FindName(pattern.Name) != null)
            {
                return -1;
            }

            pattern.Index = _patterns.Count;
            _patterns.Add(pattern);
            return pattern.Index;
        }

        public HatchPattern FindName(string name) => _patterns.FirstOrDefault(p => p.Name == name);

        public IEnumerator<HatchPattern> GetEnumerator() => _patterns.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class InstanceDefinitionTable
    {
        private readonly List<InstanceDefinition> _definitions = new List<InstanceDefinition>();

        public int Count => _definitions.Count;

        public InstanceDefinition this[int index] => index >= 0 && index < _definitions.Count && !_definitions[index].IsDeleted ? _definitions[index] : null;

        public int Add(string name, string description, Point3d basePoint, IEnumerable<GeometryBase> geometry, IEnumerable<ObjectAttributes> attributes)
        {
            if (Find(name) != null)
            {
                return -1;
            }

            _definitions.Add(new InstanceDefinition(_definitions.Count, name, basePoint, geometry, attributes));
            return _definitions.Count - 1;
        }

        public InstanceDefinition Find(string instanceDefinitionName) => _definitions.FirstOrDefault(d => !d.IsDeleted && d.Name == instanceDefinitionName);

        public bool Delete(InstanceDefinition idef) => idef != null && Delete(idef.Index, true, true);

        public bool Delete(int idefIndex, bool deleteReferences, bool quiet)
        {
            var definition = this[idefIndex];
            if (definition == null)
            {
                return false;
            }

            // Only the definition is marked deleted: deleteReferences is ignored, so instance
            // objects placed from it stay in the object table, whereas Rhino deletes them when it
            // is true.
            definition.IsDeleted = true;
            return true;
        }
    }

    public class LinetypeTable : IEnumerable<Linetype>
    {
        private readonly List<Linetype> _linetypes = new List<Linetype>();

        public int Add(Linetype linetype)
        {
            if (linetype == null || string.IsNullOrEmpty(linetype.Name) || _linetypes.Any(l => l.Name == linetype.Name))
            {
                return -1;
            }

            linetype.Index = _linetypes.Count;
            _linetypes.Add(linetype);
            return linetype.Index;
        }

        public IEnumerator<Linetype> GetEnumerator() => _linetypes.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class MaterialTable
    {
        private readonly List<Material> _materials = new List<Material>();

        public Material this[int index] => _materials[index];

        public int Add(Material material)
        {
            material.Index = _materials.Count;
            _materials.Add(material);
            return material.Index;
        }

        public int Count => _materials.Count;

        public bool DeleteAt(int materialIndex)
        {
            if (materialIndex < 0 || materialIndex >= _materials.Count)
            {
                return false;
            }

            // Later materials move down one place while their Index keeps the value Add gave them;
            // Rhino keeps a deleted material's slot, so other indices don't shift.
            _materials.RemoveAt(materialIndex);
            return true;
        }

        public Material FindIndex(int materialIndex) => materialIndex >= 0 && materialIndex < _materials.Count ? _materials[materialIndex] : null;
    }

    public class NamedConstructionPlaneTable
    {
        private readonly List<ConstructionPlane> _planes = new List<ConstructionPlane>();

        public ConstructionPlane this[int index] => _planes[index];

        public int Add(string name, Plane plane)
        {
            Delete(Find(name));
            _planes.Add(new ConstructionPlane { Name = name, Plane = plane });
            return _planes.Count - 1;
        }

        public int Find(string name) => _planes.FindIndex(p => p.Name == name);

        public bool Delete(int index)
        {
            if (index < 0 || index >= _planes.Count)
            {
                return false;
            }

            _planes.RemoveAt(index);
            return true;
        }
    }
}
