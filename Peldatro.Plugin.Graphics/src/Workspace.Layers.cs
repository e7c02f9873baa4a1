/*
 * Maps segments onto nested Rhino layers and keeps the workspace's shape and object maps in step
 * with the Rhino document. GetLayer turns a segment's layer-name list into a "::"-joined key and
 * creates any missing layers under one another. It styles the leaf layer and sets its per-viewport
 * visibility from the segment's viewport list, the navigation-tree selection (IsVisible,
 * IsFloorVisible, isSelected) and the sketch, solid, cladding-edit and third views. It then caches
 * the layer in LayerMap, so later calls with the same key return it without recomputing anything.
 * GetLinetypeIndex and CreateHatch supply styling resources, DeleteRenderObject and
 * RhinoDoc_DeleteRhinoObject keep Shapes, RhinoObjectMap and RenderObjectMap consistent, and the
 * floor-switch and deselect handlers react to UI and Rhino events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Geometry;
using Peldatro.Plugin.UI.UserControls;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Sketch.UI.UserControls;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Hatch = Rhino.Geometry.Hatch;

namespace Peldatro.Plugin.Graphics
{
    /// <summary>
    /// 工作空间：负责管理 Rhino 中的图层、视图和图元绘制
    /// </summary>
    public partial class Workspace
    {
        /// <summary>
        /// Decides whether a layer name is switched on in the navigation tree. Without a populated
        /// SolidTypeNodes tree, and for names that match no node, the answer is true, so unknown
        /// layers stay visible. With a tree, First throws if any of the three top-level categories
        /// "土建骨架", "建筑表皮" or "附属构件" is missing.
        /// </summary>
        private bool IsVisible(string layerItem)
        {
            if (Navigations.Instance != null &&
                Navigations.Instance.SolidTypeNodes != null && Navigations.Instance.SolidTypeNodes.Any())
            {
                // For "土建骨架" the candidates are its grandchildren, not its direct children.
                var skeletonNodes = Navigations.Instance.SolidTypeNodes
                        .First(x => x.NodeName == "土建骨架").Nodes
                        .SelectMany(x => x.Nodes)
                        .ToList();
                // Adds one more level: the children of those grandchildren that have any.
                var skeletonChildNodes = skeletonNodes
                            .Where(x => x.Nodes.Count != 0).SelectMany(x => x.Nodes).ToList();
                var skinNodes = new List<Node>();
                // For "建筑表皮", a child with no children counts as a node itself. Otherwise each
                // grandchild is added if it is a leaf, or else replaced by its own children. For
                // example, a grandchild with children A and B contributes A and B but not itself.
                Navigations.Instance.SolidTypeNodes
                    .First(x => x.NodeName == "建筑表皮").Nodes.ToList()
                    .ForEach(n => {
                        if(n.Nodes != null && n.Nodes.Count > 0)
                        {
                            n.Nodes.ForEach((childNode) => {

                                if (childNode.Nodes == null || childNode.Nodes.Count == 0)
                                {
                                    skinNodes.Add(childNode);
                                    return;
                                }
                                skinNodes = skinNodes.Union(childNode.Nodes.ToList()).ToList();
                            });
                        }
                        else
                        {
                            skinNodes.Add(n);
                        }
                       
                    });

                // For "附属构件" only the direct children are candidates.
                var accessoryNodes = Navigations.Instance.SolidTypeNodes
                    .First(x => x.NodeName == "附属构件").Nodes.ToList();

                var totalNode = skeletonNodes.Union(skeletonChildNodes).Union(skinNodes).Union(accessoryNodes).ToList();
                // Layer names "SolidRailing" and "Louvers" are both controlled by the node whose
                // EnglishName is "Rails". Because FirstOrDefault keeps the union order, a match in
                // the skeleton nodes wins over one in the skin or accessory nodes.
                var node = totalNode.FirstOrDefault(x => (x.EnglishName == layerItem) || (x.EnglishName == "Rails" && (layerItem == "SolidRailing" || layerItem == "Louvers")));

                if (node != null)
                {
                    return node.IsSelected;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Returns the Rhino layer for a segment, creating and configuring it on first use.
        /// Segment.Layers is read as a path from the root to the leaf. When floorName is given and
        /// a floor entry is found, the floor entry is replaced by floorName. In definition mode it
        /// is replaced by the floor name with "definition" appended. The result is cached in
        /// LayerMap under the joined path.
        /// </summary>
        private Layer GetLayer(Segment segment, string floorName = null, bool definition = false)
        {
            // The floor entry is the first name matching a run of digits followed by lowercase
            // "f", such as "3f". The isFloorDependent test below looks for an uppercase "F"
            // instead.
            var floorLayerName = segment.Layers.Where(x => x != null).FirstOrDefault(x => Regex.Match(x, @"\S*\d+f").Success);
            var layers = new List<string>();

            if ((floorLayerName != null && floorName != null) || definition)
            {
                // The loop stops before the last entry. In definition mode the last entry is
                // appended afterwards, while with floorName alone it is left out of the path. For
                // example, ["Sketch","2f","Wall"] with floorName "3F" gives ["Sketch","3F"], and
                // in definition mode it gives ["Sketch","2fdefinition","Wall"].
                for (var i = 0; i < segment.Layers.Count() - 1; i++)
                {
                    var ancestorLayer = segment.Layers.ElementAt(i);

                    if (ancestorLayer != floorLayerName)
                    {
                        layers.Add(ancestorLayer);
                    }
                    else
                    {
                        if (!definition)
                        {
                            layers.Add(floorName);
                        }
                        else
                        {
                            layers.Add(ancestorLayer + "definition");
                        }
                    }
                }

                if (definition)
                {
                    layers.Add(segment.Layers.Last());
                }
            }
            else
            {
                layers = segment.Layers.ToList();
            }

            // The cache key skips entries that StringExtension.IsNullOrEmpty rejects, so a path
            // with an empty entry shares its key with the path that omits it.
            var key = string.Join("::", layers.Where(x => !StringExtension.IsNullOrEmpty(x)));
            bool isFloor = false;
            bool isSketch = false;
            bool isSolid = false;
            bool isCladding = false;
            bool visible = true;
            bool isCuttingGeometry = false;
            var isFloorDependent = layers.Where(x => x != null).Any(x => Regex.Match(x, @"\S*\d+F").Success);

            if (layers.Any())
            {
                if (layers.Contains("Solid"))
                {
                    isSolid = true;
                }

                // The cladding layer being edited is excluded here so that it is not handled like
                // ordinary cladding. It is picked up as cutting geometry below.
                if (layers.Any(x => x != null && x.EndsWith("Cladding") && x != _editCladdingLayerName))
                {
                    isCladding = true;
                }

                if (layers.Contains("Sketch") || layers.Contains("Zone"))
                {
                    isSketch = true;
                }

                // isFloor means the path contains the current typical floor's name. Sketch and
                // zone layers use it to show only the active floor.
                if (layers.Contains(CurrentTypicalFloor.Name))
                {
                    isFloor = true;
                }

                if (layers.Contains(_editCladdingLayerName) || layers.Contains(_editOpenLayerName))
                {
                    isCuttingGeometry = true;
                }
            }

            // On a cache hit the stored layer is returned unchanged except for re-locking solids.
            // Its linetype, colours and per-viewport visibility are not recomputed, so changes to
            // the segment's style after the first call do not reach an existing layer.
            LayerMap.TryGetValue(key, out var parentLayer);

            if (parentLayer != null)
            {
                if (isSolid)
                {
                    parentLayer.IsLocked = true;
                }

                return parentLayer;
            }
            else
            {
                // Walks the path from the root down. parentLayer starts null, so the first name is
                // looked up and created at the root (empty parent Guid), and each later name under
                // the layer found or created just before it. At least one non-blank name is
                // required, since defaultLayer is dereferenced after the loop.
                for (int i = 0; i < layers.Count(); i++)
                {
                    var layerName = layers.ElementAt(i);
                    if (string.IsNullOrWhiteSpace(layerName))
                    {
                        continue;
                    }

                    // Find returns -1 when there is no child with this name under the parent, and
                    // FindIndex(-1) then gives null, which leads to the creation branch.
                    var layer = RhinoDoc.Layers.FindIndex(RhinoDoc.Layers.Find(parentLayer?.Id ?? default, layerName, -1));

                    if (layer == null)
                    {
                        layer = new Layer
                        {
                            ParentLayerId = parentLayer?.Id ?? default,
                            Name = layerName,
                            Id = Guid.NewGuid(),
                            IsExpanded = false
                        };

                        parentLayer = RhinoDoc.Layers.FindIndex(RhinoDoc.Layers.Add(layer));
                    }
                    else
                    {
                        parentLayer = layer;
                    }

                    // The non-short-circuit & calls both checks for every name in the path. The
                    // layer counts as visible only if every ancestor passes both the floor check
                    // and the navigation-tree check.
                    visible &= IsFloorVisible(layerName) & IsVisible(layerName);
                }

                var defaultLayer = parentLayer;
                // Continuous segments, or segments without a linetype, get the document's
                // "Continuous" linetype, or -1 when the document has none. Other linetypes are
                // looked up, or created, per scale by GetLinetypeIndex.
                defaultLayer.LinetypeIndex = segment.Linetype != null ? GetLinetypeIndex(segment.Linetype.Name, segment.Scale) :
                    RhinoDoc.Linetypes.FirstOrDefault(x => x.Name == "Continuous")?.Index ?? -1;
                // Background-coloured segments take the current viewport background colour for
                // both the plot colour and the display colour, which lets them mask what lies
                // behind them.
                defaultLayer.PlotColor = segment.IsBackgroundColor ?
                    Rhino.ApplicationSettings.AppearanceSettings.ViewportBackgroundColor : segment.PlotColor;
                defaultLayer.Color = segment.IsBackgroundColor ? Rhino.ApplicationSettings.AppearanceSettings.ViewportBackgroundColor : segment.Color;
                defaultLayer.PlotWeight = segment.PlotWeight;

                // With an explicit viewport list, visibility is set for every open view. Views
                // whose active viewport name is not in the list get the layer hidden.
                if (segment.ViewPortTypeNames != null)
                {
                    foreach (var view in RhinoDoc.Views)
                    {
                        if (segment.ViewPortTypeNames.Contains(view.ActiveViewport.Name))
                        {
                            if (isSketch && view.ActiveViewport.Name == "草图")
                            {
                                // A floor-dependent sketch layer is shown in "草图" only on the
                                // current floor, and there only when the tree selects its parent
                                // layer or the layer itself. On other floors it is hidden. Sketch
                                // layers that do not depend on a floor are always shown in "草图".
                                if (isFloorDependent)
                                {
                                    if (isFloor)
                                    {
                                        // If the parent path cannot be resolved (-1), this
                                        // viewport's visibility is left as it was.
                                        var parentLayerIndex = RhinoDoc.Layers.FindByFullPath(
                                            Layer.GetParentName(defaultLayer), -1);

                                        if (parentLayerIndex != -1)
                                        {
                                            var parentLayerName = RhinoDoc.Layers[parentLayerIndex].Name;
                                            var _visible = isSelected(parentLayerName) || isSelected(defaultLayer.Name);
                                            defaultLayer.SetPerViewportVisible(view.ActiveViewportID, _visible);

                                            // The solid view mirrors the sketch visibility only
                                            // while its viewport is named "草图_三维".
                                            if (SolidView.ActiveViewport.Name == "草图_三维")
                                            {
                                                defaultLayer.SetPerViewportVisible(SolidView.ActiveViewportID, _visible);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        defaultLayer.SetPerViewportVisible(view.ActiveViewportID, false);
                                    }
                                }
                                else
                                {
                                    defaultLayer.SetPerViewportVisible(view.ActiveViewportID, true);
                                }
                            }
                            else if (isSolid && view.ActiveViewport.Name == "实体")
                            {
                                // The SimpleBody and DetailBody layers are further gated by the
                                // "Rails" accessory node. SimpleBody also needs IsSimpleMode and
                                // DetailBody needs IsDetailedMode, so only one of the two detail
                                // levels shows at a time.
                                if (defaultLayer.Name == "SimpleBody" || defaultLayer.Name == "DetailBody")
                                {
                                    var rails = Navigations.Instance.SolidTypeNodes
                                        .First(x => x.NodeName == "附属构件").Nodes.ToList()
                                        .Find(x => x.EnglishName == "Rails");
                                    var mode = defaultLayer.Name == "SimpleBody" ? rails.IsSimpleMode : rails.IsDetailedMode;
                                    defaultLayer.SetPerViewportVisible(view.ActiveViewportID, visible && rails.IsSelected && mode);
                                }
                                else
                                {
                                    defaultLayer.SetPerViewportVisible(view.ActiveViewportID, visible);
                                }
                            }
                            else if (isSketch && view.ActiveViewport.Name == "实体")
                            {
                                // In the solid viewport, sketches appear only when the sketch
                                // overlay is on and the layer belongs to the current floor.
                                defaultLayer.SetPerViewportVisible(view.ActiveViewportID, _showSketch & isFloor);
                            }
                            else
                            {
                                defaultLayer.SetPerViewportVisible(view.ActiveViewportID, true);
                            }
                        }
                        else
                        {
                            defaultLayer.SetPerViewportVisible(view.ActiveViewportID, false);
                        }
                    }
                }
                else
                {

                    if (isSketch)
                    {
                        // Without a viewport list, a sketch layer is shown in the sketch view per
                        // the tree selection. In the solid view it additionally needs _showSketch.
                        var parentLayerIndex = RhinoDoc.Layers.FindByFullPath(Layer.GetParentName(defaultLayer), -1);

                        if (parentLayerIndex != -1)
                        {
                            var parentLayerName = RhinoDoc.Layers[parentLayerIndex].Name;
                            var _visible = isSelected(parentLayerName) || isSelected(defaultLayer.Name);
                            defaultLayer.SetPerViewportVisible(SketchView.ActiveViewportID, _visible);
                            defaultLayer.SetPerViewportVisible(SolidView.ActiveViewportID, _showSketch & _visible);
                        }
                    }

                    // Solid and cladding layers appear only in the solid view, per the accumulated
                    // visible flag. They are hidden in the sketch and third views, and solid
                    // layers are locked.
                    if ((isSolid | isCladding) && SolidView != null)
                    {
                        if (isSolid)
                        {
                            defaultLayer.IsLocked = true;
                        }

                        defaultLayer.SetPerViewportVisible(SolidView.ActiveViewportID, visible);
                        defaultLayer.SetPerViewportVisible(SketchView.ActiveViewportID, false);

                        if (ThirdView != null)
                        {
                            defaultLayer.SetPerViewportVisible(ThirdView.ActiveViewportID, false);
                        }
                    }

                    // This check runs after the solid and cladding one and so overrides it. Layers
                    // on the edit cladding or edit opening path are shown only in
                    // CladdingEditView, and every other layer is hidden there.
                    if (isCuttingGeometry)
                    {
                        if (CladdingEditView != null)
                        {
                            defaultLayer.SetPerViewportVisible(CladdingEditView.ActiveViewportID, true);
                        }

                        defaultLayer.SetPerViewportVisible(SketchView.ActiveViewportID, false);

                        defaultLayer.SetPerViewportVisible(SolidView.ActiveViewportID, false);

                        if (ThirdView != null)
                        {
                            defaultLayer.SetPerViewportVisible(ThirdView.ActiveViewportID, false);
                        }
                    }
                    else
                    {
                        if (CladdingEditView != null)
                        {
                            defaultLayer.SetPerViewportVisible(CladdingEditView.ActiveViewportID, false);
                        }
                    }
                }

                // Adds the layer to the cache; the key is new because the lookup above missed.
                LayerMap.Add(key, defaultLayer);
                return defaultLayer;
            }
        }

        /// <summary>
        /// Returns the index of a linetype scaled for the given scale, creating it on first request
        /// under the name linetype-plus-scale. For example, "Hidden" at scale 10 becomes "Hidden10"
        /// with pattern 20,20, and "DashDot" at 10 becomes pattern 40,10,0,10. Names other than
        /// Continuous, DashDot and Hidden that are not already in the table return -1.
        /// </summary>
        private int GetLinetypeIndex(string lineTypeName, int scale)
        {
            if (lineTypeName == "Continuous")
            {
                // Continuous has no dash pattern, so it is shared unscaled.
                return RhinoDoc.Linetypes.FirstOrDefault(x => x.Name == "Continuous")?.Index ?? -1;
            }

            var name = $"{lineTypeName}{scale}";
            var lineType = RhinoDoc.Linetypes.FirstOrDefault(x => x.Name == name);
            var result = lineType?.Index ?? -1;

            if (lineType == null)
            {
                switch (lineTypeName)
                {
                    case "DashDot":
                        {
                            // The second argument passes true to CreateFromPatternString's
                            // millimetres flag. The 0 entry is the dot between the dashes.
                            lineType = Linetype.CreateFromPatternString(string.Join(",", new List<double>
                            {
                                4 * scale,
                                1 * scale,
                                0,
                                1 * scale
                            }), true);

                            lineType.Name = name;
                            result = RhinoDoc.Linetypes.Add(lineType);
                        }

                        break;
                    case "Hidden":
                        {
                            lineType = Linetype.CreateFromPatternString(string.Join(",", new List<double>
                            {
                                2 * scale,
                                2 * scale
                            }), true);

                            lineType.Name = name;
                            result = RhinoDoc.Linetypes.Add(lineType);
                        }

                        break;
                }
            }

            return result;
        }

        private Hatch CreateHatch(GeometryBase geometry, int hatchPatternIndex, int scale)
        {
            // Hatches a single curve with rotation 0, the given scale and tolerance 1, keeping the
            // first result or null. A geometry that is not a Curve makes the cast throw.
            return Hatch.Create((Curve)geometry, hatchPatternIndex, 0, scale, 1).FirstOrDefault();
        }

        private Hatch CreateHatch(IEnumerable<Curve> curves, int hatchPatternIndex, int scale)
        {
            return Hatch.Create(curves, hatchPatternIndex, 0, scale, 1).FirstOrDefault();
        }

        /// <summary>
        /// Clears the lock flag on the layer at this index. Any exception, such as an invalid
        /// index, is swallowed, so callers get no signal on failure.
        /// </summary>
        private void UnLockLayer(int layerIndex)
        {
            try
            {
                var layer = RhinoDoc.Layers[layerIndex];
                layer.IsLocked = false;
            }
            catch
            {
            }
        }

        private void UnLockLayer(Layer layer)
        {
            try
            {
                layer.IsLocked = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// 删除渲染视图中的图元
        /// </summary>
        public bool DeleteRenderObject(long id)
        {
            if (!RhinoObjectMap.Values.Any(x => x == id))
            {
                Shapes.RemoveAll(x => x.Id == id);
                return true;
            }
            else if (RenderObjectMap.ContainsKey(id))
            {
                // Only non-null objects still tracked in RhinoObjectMap are considered.
                var rhinoObjects = RenderObjectMap[id]
                    .Where(x => x != null)
                    .Where(x => RhinoObjectMap.ContainsKey(x.Id));

                try
                {
                    // This is a deferred query, so each ForEach and the Delete below re-run its
                    // filters against the objects' current state.
                    var rhinoObjectsExist = rhinoObjects.Where(r => !r.IsDeleted);

                    // Both the layers and the objects themselves are unlocked before Delete.
                    rhinoObjectsExist.ForEach(x => UnLockLayer(x.Attributes.LayerIndex));
                    rhinoObjectsExist.ForEach(x =>
                    {
                        if (x.IsLocked)
                        {
                            RhinoDoc.Objects.Unlock(x, true);
                        }
                    });

                    RhinoDoc.Objects.Delete(rhinoObjectsExist.Select(x => x.Id), true);
                    rhinoObjectsExist.ForEach(e => RhinoObjectMap.Remove(e.Id));
                    RenderObjectMap.Remove(id);
                    Shapes.RemoveAll(x => x.Id == id);

                    return true;
                }
                catch
                {
                    // On any exception the bookkeeping entries are still dropped, but false tells
                    // the caller the Rhino objects may remain in the document.
                    RenderObjectMap.Remove(id);
                    Shapes.RemoveAll(x => x.Id == id);
                    return false;
                }
            }
            else
            {
                Shapes.RemoveAll(x => x.Id == id);
                return false;
            }
        }

        private void ReDrawAllViews()
        {
            if (RhinoDoc == null)
            {
                return;
            }

            RhinoDoc.Views.Redraw();
        }

        private void SketchSocket_OnReconnected(object sender, string e)
        {
        }

        /// <summary>
        /// Clears every selection record and raises ShapeDeSelect with a null sender and true, then
        /// clears the property window. Nothing happens while a polygon section is being edited.
        /// </summary>
        private void RhinoDoc_DeselectAllObjects(object sender, RhinoDeselectAllObjectsEventArgs e)
        {
            if (PolygonSectionEditView == null)
            {
                SelectedShapes.Clear();
                _selectRhinoObjects.Clear();
                _selectedSubGeometries.Clear();

                ShapeDeSelect?.Invoke(null, true);
                PropertyWindow.Clear();
            }
        }

        /// <summary>
        /// Collapses the top-level Architecture, Structure and All layers, switches the floor, and
        /// then reapplies the current solid-floor check so the solid view follows the new floor.
        /// </summary>
        private void FloorViewer_OnSwitchingFloor(FloorData obj)
        {
            var layers = RhinoDoc.Layers.Where(x => x.Name == "Architecture" || x.Name == "Structure" || x.Name == "All").ToList();
            layers.ForEach(layer => layer.IsExpanded = false);

            SwitchFloor(obj);
            Navigations_OnSolidFloorChecked(_currentSolidCheck);
        }

        /// <summary>
        /// Moves the work plane to the floor's elevation, then shows that floor's Sketch and Zone
        /// layers for every discipline. It applies the floor's architecture and structure display
        /// flags and redraws. A missing floor, sketch view or floor list makes it a no-op, and any
        /// exception is swallowed, which can leave the switch partly applied.
        /// </summary>
        public void SwitchFloor(FloorData obj)
        {
            try
            {
                if (obj == null || SketchView == null || Navigations.Floorlist == null)
                {
                    return;
                }

                SwitchPlane(obj.Elevation, $"{obj.Id}");

                foreach (var discipline in Disciplines)
                {
                    SwitchFloor("Sketch", obj.Name, discipline);
                    SwitchFloor("Zone", obj.Name, discipline);
                }

                DisplayFloor(obj.Name, obj.IsAcShow, Discipline.Architecture);
                DisplayFloor(obj.Name, obj.IsStShow, Discipline.Structure);
                ReDrawAllViews();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Drops the tracking entry of an object Rhino deletes, whoever deleted it, so
        /// RhinoObjectMap does not keep ids of objects that no longer exist.
        /// </summary>
        private void RhinoDoc_DeleteRhinoObject(object sender, RhinoObjectEventArgs e)
        {
            var rhinoObject = e.TheObject;

            if (RhinoObjectMap.ContainsKey(rhinoObject.Id))
            {
                RhinoObjectMap.Remove(rhinoObject.Id);
            }
        }

        /// <summary>
        /// Returns true when every geometry in A has an equal geometry in B according to
        /// GeometryBase.GeometryEquals. Nulls, hatches and breps in A are never compared, so an A
        /// made only of those, or an empty A, gives true. The cost is one scan of B per item of A.
        /// </summary>
        private bool IsGeometriesExist(IEnumerable<GeometryBase> geometriesA, IEnumerable<GeometryBase> geometriesB)
        {
            foreach (var geometry in geometriesA)
            {
                if (geometry == null)
                {
                    continue;
                }

                if (geometry is Hatch || geometry is Brep)
                {
                    continue;
                }

                if (!geometriesB.Any(x => GeometryBase.GeometryEquals(x, geometry)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Resets Id to 0 on every input whose ObjectType is not Sketch, Solid, StructureCut or
        /// Documentation. It changes the inputs in place, and those four types keep their ids.
        /// </summary>
        private void UpdateId(IEnumerable<IShapeInput> shapeInputs)
        {
            foreach (var shapeInput in shapeInputs)
            {
                if (shapeInput.ObjectType != PeldatroObjectType.Sketch
                    && shapeInput.ObjectType != PeldatroObjectType.Solid
                    && shapeInput.ObjectType != PeldatroObjectType.StructureCut
                    && shapeInput.ObjectType != PeldatroObjectType.Documentation)
                {
                    shapeInput.Id = 0;
                }
            }
        }
    }
}
