/*
 * Handles navigation-panel events for a Rhino-hosted workspace. Sketch shapes whose object types
 * match selected navigation nodes are marked drawn, selected and passed to the property window,
 * ShapeSelect is raised, and the views are redrawn. The sketch filter path shows a modal
 * PropertyWindowFilter over that selection and reselects the ids it returns. Other handlers
 * refresh solid and cladding floor display or set grid layer visibility per viewport. isSelected
 * resolves a key against the same navigation node sets, and CreateEditCladdingAsync prepares a
 * cladding shape for editing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rhino;
using Rhino.Display;
using Peldatro.Abstract;
using Peldatro.Plugin.Common;
using Peldatro.Plugin.UI.UserControls;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.Grid;
using Peldatro.Sketch.UI.UserControls;
using Serilog;

namespace Peldatro.Plugin.Graphics
{
    public partial class Workspace
    {
        #region 事件

        #region Navigations

        /// <summary>
        /// Acts as a toggle: with no filter dialog open it builds the selection and shows the
        /// dialog; otherwise it closes the dialog and clears the field.
        /// </summary>
        private void Navigations_SketchFilter()
        {
            if (_propertyWindowFilter == null)
            {
                // Only sketches on the current typical floor are candidates here, while grid
                // shapes below are taken from all Shapes regardless of floor.
                var floorSketches = Shapes.OfType<SketchBaseOutputDto>().Where(x => x.TypicalFloorId == CurrentTypicalFloor.Id).ToList();
                #region 获取选择的节点

                //后台数据有的
                var nodes1 = Navigations.Instance.SketchNodes
                                    .First(x => x.Name == "建筑")
                                    .Children.ToList()
                                    .Where(x => !x.Children.Any())
                                    .ToList();
                //柱墙，可见
                var nodes2 = Navigations.Instance.SketchNodes
                                    .First(x => x.Name == "建筑")
                                    .Children.SelectMany(x => x.Children)
                                    .ToList();
                //梁板柱墙，不可见。
                var nodes3 = Navigations.Instance.SketchNodes
                                    .First(x => x.Name == "结构")
                                    .Children.ToList()
                                    .SelectMany(x => x.Children)
                                    .ToList();
                // Union merges leaf children of the "建筑" root, grandchildren of "建筑" and
                // grandchildren of "结构", dropping duplicates by default equality; First throws if
                // either root is missing.
                var nodes = nodes1.Union(nodes2).Union(nodes3);
                var nodeslist = nodes.Where(x => x.IsSelected).ToList();

                if (Navigations.Instance.SketchNodes.FirstOrDefault(x => x.Key == "OrthogonalGrid").IsSelected)
                {
                    // Shapes are appended to SelectedShapes rather than replacing it, so anything
                    // already in the list stays part of the selection.
                    Shapes.OfType<OrthogonalGridOutputDTO>().ForEach(x=>SelectedShapes.Add(x.GetShapeInput()));
                }
                foreach (var curNode in nodeslist)
                {
                    // A node keyed K selects every floor sketch whose ObjectType.ToString() equals
                    // K.
                    floorSketches.Where(s => s.ObjectType.ToString() == curNode.Key).ForEach(x => SelectedShapes.Add(x.GetShapeInput()));
                }
                SelectedShapes.ForEach(x => x.IsDrawn = true);
                // The same array feeds SetOrigins, the selection call and the filter dialog, so
                // all three work on one set of windows.
                var windows = SelectedShapes.Select(x => x as IPropertyWindow).ToArray();

                PropertyWindow.SetOrigins(windows);

                // The flag is set before SelectPeldatroShape so it is already in place during that
                // call.
                _isSketchOBJ = true;
                SelectPeldatroShape(windows.Select(x => x.Id).ToArray(), true);

                ShapeSelect?.Invoke(SelectedShapes.ToArray());
                #endregion

                ReDrawAllViews();
                _propertyWindowFilter = new PropertyWindowFilter(windows);
                _propertyWindowFilter.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                // Filtering is true only while the modal dialog is open and is reset after it
                // closes, whatever the result.
                Filtering = true;
                _propertyWindowFilter.ShowDialog();
                // DialogResult is a nullable bool; only true applies the filtered ids, while null
                // or false leave the current selection as it is.
                if (_propertyWindowFilter.DialogResult != null && (bool)_propertyWindowFilter.DialogResult)
                {
                    try
                    {
                        PropertyWindow_OnDetailFilterOver(_propertyWindowFilter.GetFilterPropertyWindows().Select(x => x.Id));
                    }
                    catch (Exception ex)
                    {
                        // Only the message is logged, and execution continues so Filtering and the
                        // dialog field are still reset.
                        Log.Error(ex.Message);
                    }
                }

                Filtering = false;
                _propertyWindowFilter = null;
            }
            else
            {
                _propertyWindowFilter.Close();
                _propertyWindowFilter = null;
            }
        }

        /// <summary>
        /// Selects every shape whose type matches the clicked menu node's key or any of its
        /// relational keys.
        /// </summary>
        private void Navigations_OnSketchSlected(object obj)
        {
            if (obj is MenuItem nodeItem)
            {
                #region 获取选择的节点

                var floorSketches = Shapes.OfType<SketchBaseOutputDto>().Where(x =>x.TypicalFloorId==CurrentTypicalFloor.Id).ToList();

                // Floor sketches and grids are deselected first so that only the new matches
                // remain selected.
                SelectPeldatroShape(floorSketches.Select(x => x.Id).ToArray(), false);

                SelectPeldatroShape(Shapes.OfType<OrthogonalGridOutputDTO>().Select(x => x.Id).ToArray(), false);


                // Matching runs over all Shapes, not just the current floor, and the query is
                // deferred, so each later Select over it re-runs the filter.
                IEnumerable<IShapeOutput> selectedDatas = Shapes.Where(x => x.ObjectType.ToString() == nodeItem.Key || nodeItem.RelationalKeys.Contains(x.ObjectType.ToString()));
                if (selectedDatas == null)
                {
                    SelectPeldatroShape(floorSketches.Select(x => x.Id).ToArray(), false);
                }
                else
                {
                    // SelectedShapes is replaced here, unlike the filter path, which appends to
                    // it.
                    SelectedShapes = selectedDatas.Select(x => x.GetShapeInput()).ToList();
                    SelectedShapes.ForEach(x => x.IsDrawn = true);
                    PropertyWindow.SetOrigins(SelectedShapes.Select(x => x as IPropertyWindow).ToArray());

                    _isSketchOBJ = true;
                    SelectPeldatroShape(selectedDatas.Select(x => x.Id).ToArray(), true);

                    ShapeSelect?.Invoke(selectedDatas.Select(x => x.GetShapeInput()).ToArray());
                }
                #endregion

                ReDrawAllViews();
            }
        }
        /// <summary>
        /// Solid floors are refreshed before cladding floors, and the views are redrawn once after
        /// both.
        /// </summary>
        private void Navigations_OnSolidTypeChanged()
        {
            DisplaySolidFloors();
            DisplayCladdingFloors();
            ReDrawAllViews();
        }
        private void Navigations_OnSketchTypeChanged()
        {
            var layers = RhinoDoc.Layers.Where(x => x.Name == "Sketch").ToList();

            var girdDisplay= Navigations.Instance.SketchNodes.FirstOrDefault(x => x.Key == "OrthogonalGrid").IsSelected;
            // Visibility is set only in the sketch view's active viewport and follows whether the
            // OrthogonalGrid node is selected.
            RhinoDoc.Layers.Where(x => x.Name == "OrthogonalGrid").ToList().ForEach(grid => grid.SetPerViewportVisible(SketchView.ActiveViewportID, girdDisplay));

            ShowSketchForSolidView();
            ReDrawAllViews();
        }
        #endregion

        #endregion

        #region 事件方法
        /// <summary>
        /// 判断节点是否选中
        /// </summary>
        /// <returns></returns>
        private bool isSelected(string name)
        {
            // Returns false when the navigation data is unavailable or no node matches; otherwise
            // it returns the selection state of the first node whose Key equals name or whose
            // RelationalKeys contain it.
            if (Navigations.Instance != null &&
                Navigations.Instance.SketchNodes != null &&
                Navigations.Instance.SketchNodes.Any())
            {
                //后台数据有的
                var nodes1 = Navigations.Instance.SketchNodes
                                    .First(x => x.Name == "建筑")
                                    .Children.ToList()
                                    .Where(x => !x.Children.Any())
                                    .ToList();
                //柱墙，可见
                var nodes2 = Navigations.Instance.SketchNodes
                                    .First(x => x.Name == "建筑")
                                    .Children.SelectMany(x => x.Children)
                                    .ToList();
                //梁板柱墙，不可见。
                var nodes3 = Navigations.Instance.SketchNodes
                                    .First(x => x.Name == "结构")
                                    .Children.ToList()
                                    .SelectMany(x => x.Children)
                                    .ToList();
                var nodes = nodes1.Union(nodes2).Union(nodes3).ToList();
                var node = nodes.FirstOrDefault(x => x.Key == name || x.RelationalKeys.Contains(name));
                if (node != null)
                {
                    return node.IsSelected;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 可编辑幕墙轮廓

        /// <summary>
        /// Stores the id and shape as the current editable cladding, moves its segments onto the
        /// edit-cladding layer, draws the shape only if no edit object exists yet, and then zooms
        /// the cladding view to its extents.
        /// </summary>
        private async Task CreateEditCladdingAsync(long shapeId, IShapeOutput shapeOutput)
        {
            EditCladdingShape = new EditCladdingShape { Id = shapeId, Shape = shapeOutput };
            // EditCladdingShape.Shape refers to the passed shapeOutput, so this changes the layers
            // on the caller's segments, and DrawAsync later draws them on that layer.
            EditCladdingShape.Shape.Segments.ForEach(x => { x.Layers = new string[] { _editCladdingLayerName }; });

            var brep = GetEditCladdingObject();
            if (brep is null)
            {
                await DrawAsync(shapeOutput, false);
            }

            CladdingEditView.ActiveViewport.ZoomExtents();
        }
        #endregion
    }
}
