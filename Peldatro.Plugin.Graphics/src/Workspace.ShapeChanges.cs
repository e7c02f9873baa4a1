/*
 * Keeps the Rhino document in step with shape changes coming from the sketch side. Delete requests
 * are turned into CommitAsync calls. Incoming shape outputs are preprocessed against the shared
 * Shapes collection, then drawn or redrawn through RenderObjectMap. Deleted outputs have their
 * render objects removed and the solid layers relocked. The public NewShapesAsync runs the opening
 * preprocessor, then the railing preprocessor, and draws copy and source outputs before every
 * other output. Clear empties the document together with all the workspace maps and queues that
 * refer to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Plugin.Common;
using Peldatro.Plugin.UI;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Sketch.Application.Contracts.Dtos.Copy;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Sketch.UI.UserControls;
using Peldatro.Solid.Application.Contracts.Dtos;
using Peldatro.Solid.Application.Contracts.Dtos.Cladding;
using Peldatro.Solid.Application.Contracts.Dtos.LinearComponent;
using Peldatro.Solid.Application.Contracts.Dtos.WallOpening;
using Newtonsoft.Json;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Serilog;
using Peldatro.Geometry;
using System.Windows;
using System.Windows.Media;
using Point3d = Rhino.Geometry.Point3d;
using System.Windows.Controls;
using Rhino.Display;

namespace Peldatro.Plugin.Graphics
{
    public partial class Workspace
    {
        /// <summary>
        /// Commits one input as a delete with nothing added. The caption is the deleting prefix
        /// followed by the input's DisplayName.
        /// </summary>
        public async Task CommitDeleteAsync(IShapeInput delete)
        {
            await CommitAsync(Array.Empty<IShapeInput>(), new[] { delete }, "正在删除" + delete.DisplayName, "delete",
                "input");
        }

        /// <summary>
        /// Same commit for several inputs at once. The caption carries only the prefix, since no
        /// single name applies.
        /// </summary>
        public async Task CommitDeleteAsync(IShapeInput[] deletes)
        {
            await CommitAsync(Array.Empty<IShapeInput>(), deletes, "正在删除", "delete",
                "input");
        }

        /// <summary>
        /// Layers and locked objects are unlocked first, so nothing in the document is still locked
        /// when Objects.Clear runs.
        /// </summary>
        public void Clear()
        {
            RhinoDoc.Layers.ForEach(x => UnLockLayer(x));
            RhinoDoc.Objects.ForEach(x =>
            {
                if (x.IsLocked)
                {
                    RhinoDoc.Objects.Unlock(x, true);
                }
            });
            RhinoDoc.Objects.Clear();
            // The local maps and the change and delete queues are emptied along with the document,
            // so no entry keeps pointing at a removed Rhino object.
            RhinoObjectMap.Clear();
            RenderObjectMap.Clear();
            Shapes.Clear();
            _changedShapes.Clear();
            _deletingShapes.Clear();
            RhinoDoc.InstanceDefinitions.Clear();
            RhinoDoc.Layers.Clear();
            LayerMap.Clear();
            RhinoDoc.Materials.Clear();
            _renderMaterials.Clear();
            // Runs the Purge script on the WPF dispatcher without echoing it. Invoke blocks until
            // the script has finished, so the redraw below sees the purged document.
            Application.Current.Dispatcher.Invoke(new Action(() =>
       {
           RhinoApp.RunScript("Purge 位图  环境 贴图 线型 注解样式 图块定义 图层 材质 enter", echo: false);
       }
         ));
            ReDrawAllViews();
            // The flag is set only after everything above has been cleared and the views redrawn.
            _clear = true;
        }

        /// <summary>
        /// For each output, raises OnDelete and removes the render object by id. Facade outputs are
        /// also passed to Events.DeleteFacade. One log line picks a category: solid when any output
        /// is ISolid, sketch otherwise.
        /// </summary>
        public void DeleteShapes(params IShapeOutput[] deletes)
        {
            foreach (var delete in deletes)
            {
                OnDelete?.Invoke(delete);
                if (delete is FacadeOutputDTO)
                {
                    Events.DeleteFacade(delete);
                }

                DeleteRenderObject(delete.Id);
            }

            if (deletes.Any(x => x is ISolid))
            {
                Log.Information("实体");
            }
            else
            {
                Log.Information("草图");
            }

            Log.Information($"删除对象：{deletes.Length}个");
            ReDrawAllViews();
            // After deletions, every mapped layer whose key contains "Solid" is locked again,
            // whatever its state was before.
            LayerMap.ForEach(layer =>
            {
                if (layer.Key.Contains("Solid") & !layer.Value.IsLocked)
                {
                    layer.Value.IsLocked = true;
                }
            });
        }

        private void SketchSocket_OnDeleteShapes(object? sender, IShapeOutput[] e)
        {
            DeleteShapes(e);
        }

        private void SketchSocket_OnNewShapes(object? sender, IShapeOutput[] e)
        {
            // The returned task is not awaited, so the handler returns before drawing finishes.
            // Exceptions are caught and logged inside the public overload.
            NewShapesAsync(e);
        }

        public bool IsEditCladding => CladdingEditView != null;

        /// <summary>
        /// Handles wall openings, whose base outputs take their segments from a separate frame
        /// output. Frames are stored in Shapes and never returned for drawing. Every stored base
        /// linked to an incoming frame gets fresh segments and is added to the result. Example:
        /// incoming [F] while Shapes holds bases B1 and B2 linked to F returns [B1, B2] with
        /// recomputed segments.
        /// </summary>
        private IShapeOutput[] PreProcessShapes(params IShapeOutput[] shapes)
        {
            //1.预处理门窗洞口信息
            var solidOpeningFrames = shapes.OfType<SolidOpeningFrameOutputDTO>();
            var solidOpeningBases = shapes.OfType<SolidOpeningBaseOutputDTO>();
            var remainSolidOpeningBases = new List<SolidOpeningBaseOutputDTO>();
            if (solidOpeningFrames.Any())
            {
                foreach (var solidOpeningFrame in solidOpeningFrames)
                {
                    // Replaces any stored entry with the same id, so Shapes keeps only the newest
                    // frame.
                    if (Shapes.Any(x => x.Id == solidOpeningFrame.Id))
                    {
                        Shapes.RemoveWhere(x => x.Id == solidOpeningFrame.Id);
                        Shapes.Add(solidOpeningFrame);
                    }
                    else
                    {
                        Shapes.Add(solidOpeningFrame);
                    }

                    var curOpeningBases = Shapes.OfType<SolidOpeningBaseOutputDTO>()
                        .Where(x => x.SolidOpeningFrameId == solidOpeningFrame.Id).ToList();
                    if (curOpeningBases.Any())
                    {
                        // Segments are rebuilt from the frame using each base's own Plane and
                        // PhysicalFloorName.
                        curOpeningBases.ForEach(e =>
                            e.Segments = solidOpeningFrame.GetOpeningFrameSegments(e.Plane, e.PhysicalFloorName));
                        remainSolidOpeningBases.AddRange(curOpeningBases);
                    }
                }
            }

            //另一种情况门窗洞边框找不到了
            if (solidOpeningBases.Any())
            {
                foreach (var solidOpeningBase in solidOpeningBases)
                {
                    try
                    {
                        if (Shapes.FirstOrDefault(x => x.Id == solidOpeningBase.SolidOpeningFrameId) is
                            SolidOpeningFrameOutputDTO solidOpeningFrame)
                        {
                            // The frame lookup searches Shapes after the loop above, so a frame
                            // arriving in the same batch is already found here.
                            solidOpeningBase.Segments = solidOpeningFrame.GetOpeningFrameSegments(solidOpeningBase.Plane,
                                solidOpeningBase.PhysicalFloorName);
                        }
                        else
                        {
                            // Without a frame, the base gets null segments and is stored. The
                            // private NewShapesAsync skips any output with null Segments, so such
                            // a base is kept but not drawn.
                            solidOpeningBase.Segments = null;
                            if (Shapes.Any(x => x.Id == solidOpeningBase.Id))
                            {
                                Shapes.RemoveAll(x => x.Id == solidOpeningBase.Id);
                            }

                            Shapes.Add(solidOpeningBase);
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(e.ToString());
                    }
                }
            }

            // Result is the incoming outputs minus frames, plus the rebuilt bases, with duplicates
            // removed by Union.
            return shapes.Except(solidOpeningFrames).Union(remainSolidOpeningBases).ToArray();
        }

        /// <summary>
        /// Does the same job for railings: a detailed railing supplies segments to the solid
        /// railings that reference it by DetailedRailingId. Detailed railings are stored in Shapes
        /// and never returned. Solid railings are returned after merging.
        /// </summary>
        private IShapeOutput[] PreProcessRailingShapes(params IShapeOutput[] shapes)
        {
            //1.预处理实体栏杆
            var solidRailings = shapes.OfType<SolidRailingOutputDto>().ToList();
            var detailedRailings = shapes.OfType<DetailedRailingOutputDto>().ToList();

            List<IShapeOutput> remainTempRailings = new();
            if (detailedRailings.Any())
            {
                foreach (var curDetailRailing in detailedRailings)
                {
                    if (Shapes.Any(x => x.Id == curDetailRailing.Id))
                    {
                        Shapes.RemoveWhere(x => x.Id == curDetailRailing.Id);
                    }
                    Shapes.Add(curDetailRailing);
                    var curTempRailing = Shapes.OfType<SolidRailingOutputDto>()
                        .Where(x => x.DetailedRailingId == curDetailRailing.Id).ToList();

                    // Solid railings that are also in this batch are dropped here; the second loop
                    // handles them.
                    curTempRailing.RemoveWhere(x => solidRailings.Select(t => t.Id).Contains(x.Id));
                    if (curTempRailing.Any())
                    {
                        // Merge rule: for a detail segment on the "DetailBody" layer, the
                        // railing's own DetailBody segment with that id is written back at the
                        // first index with that id. Any other detail segment whose id the railing
                        // lacks is collected. Example: detail [a(DetailBody), b, c] and railing
                        // [a(DetailBody), b] collect [c], and the railing becomes [b, c].
                        curTempRailing.ForEach(curSolidRailing =>
                        {
                            List<Segment> segments = new();
                            curDetailRailing.Segments?.ForEach(e =>
                            {
                                if (e.Layers.Contains("DetailBody"))
                                {
                                    var tempSegment = curSolidRailing.Segments.FirstOrDefault(x => x.Id == e.Id && x.Layers.Contains("DetailBody"));
                                    if (tempSegment != null)
                                    {
                                        var index = curSolidRailing.Segments.FindIndex(x => x.Id == e.Id);
                                        curSolidRailing.Segments[index] = tempSegment;
                                    }
                                }
                                else
                                {
                                    if (!curSolidRailing.Segments.Any(x => x.Id == e.Id) &&
                                        e.Layers.Contains("DetailBody") == false)
                                    {
                                        segments.Add(e);
                                    }
                                }
                            });
                            if (segments.Count > 0)
                            {
                                // DetailBody segments are replaced only when at least one new
                                // segment was collected; otherwise the railing keeps them.
                                curSolidRailing.Segments.RemoveWhere(x => x.Layers.Contains("DetailBody"));
                                curSolidRailing.Segments.AddRange(segments);
                            }
                            remainTempRailings.Add(curSolidRailing);
                        });
                    }
                }
            }

            if (solidRailings.Any())
            {
                foreach (var curSolidRailing in solidRailings)
                {
                    // Looks the detailed railing up in Shapes, which the first loop may just have
                    // updated.
                    var curDetailRailing =
                        Shapes.OfType<DetailedRailingOutputDto>().FirstOrDefault(x => x.Id == curSolidRailing.DetailedRailingId);
                    if (curDetailRailing == null)
                    {
                        // A railing without a stored detailed railing is not merged, but it still
                        // stays in the result through the original shapes.
                        continue;
                    }
                    List<Segment> segments = new();

                    curDetailRailing.Segments?.ForEach(e =>
                    {
                        if (e.Layers.Contains("DetailBody"))
                        {
                            var tempSegment = curSolidRailing.Segments.FirstOrDefault(x => x.Id == e.Id && x.Layers.Contains("DetailBody"));
                            if (tempSegment != null)
                            {
                                var index = curSolidRailing.Segments.FindIndex(x => x.Id == e.Id);
                                curSolidRailing.Segments[index] = tempSegment;
                            }
                        }
                        else
                        {
                            if (!curSolidRailing.Segments.Any(x => x.Id == e.Id) &&
                                e.Layers.Contains("DetailBody") == false)
                            {
                                segments.Add(e);
                            }
                        }
                    });
                    if (segments.Count > 0)
                    {
                        curSolidRailing.Segments.RemoveWhere(x => x.Layers.Contains("DetailBody"));
                        curSolidRailing.Segments.AddRange(segments);
                    }
                    remainTempRailings.Add(curSolidRailing);
                }
            }

            return shapes.Except(detailedRailings).Union(remainTempRailings).ToArray();
        }

        /// <summary>
        /// Draws each output. Outputs whose id is already in RenderObjectMap are redrawn as
        /// updates, all others are drawn as new, and the log reports the counts.
        /// </summary>
        private async Task NewShapesAsync(IEnumerable<IShapeOutput> shapes)
        {
            int newCount = 0;
            int updateCount = 0;
            foreach (var shape in shapes)
            {
                if (shape.Segments == null)
                {
                    continue;
                }
                bool isPropertyWindShape = false;

                if (RenderObjectMap.ContainsKey(shape.Id))
                {
                    // The previous wall is read before its render object is removed and redrawn,
                    // so OnWallChanged receives both the old and the new version.
                    WallOutputDto? oldWallOutput = null;
                    if (shape is WallOutputDto)
                    {
                        oldWallOutput = Shapes.FirstOrDefault(x => x.Id == shape.Id) as WallOutputDto;
                    }

                    // Redraws and counts an update only when removal succeeded; otherwise the
                    // shape is neither drawn nor counted.
                    if (DeleteRenderObject(shape.Id))
                    {
                        if (shape != null)
                        {
                            await DrawAsync(shape, true);
                        }
                        if (shape is WallOutputDto wall)
                        {
                            // OnWallChanged is raised only when a property window shows this wall.
                            if (PropertyWindow.Instance.IPropertyWindows != null && PropertyWindow.Instance.IPropertyWindows.Any(x => x.Id == shape.Id))
                            {
                                OnWallChanged?.Invoke(oldWallOutput, wall);
                            }
                        }
                        updateCount++;
                    }

                    oldWallOutput = null;
                }
                else
                {
                    if (shape != null)
                    {
                        await DrawAsync(shape, true);
                        newCount++;
                    }
                }

                // When exactly one property window is open and it shows this shape, that panel is
                // rebuilt on the UI thread by clearing it and reselecting the shape.
                if (PropertyWindow.Instance.IPropertyWindows != null && PropertyWindow.Instance.IPropertyWindows.Count() == 1 && PropertyWindow.Instance.IPropertyWindows.Any(x => x.Id == shape.Id))
                {
                    isPropertyWindShape = true;
                }

                if (isPropertyWindShape)
                {
                    RhinoApp.InvokeOnUiThread(new Action(() =>
                    {
                        PropertyWindow.Clear();
                        SelectPeldatroShape(shape.Id, true);
                        ReDrawAllViews();
                    }));
                }
            }

            if (shapes.Any(x => x is ISolid))
            {
                Log.Information("实体");
            }
            else
            {
                Log.Information("草图");
            }

            Log.Information($"新绘对象:{newCount}个");
            Log.Information($"更新对象:{updateCount}个");
            ReDrawAllViews();
        }

        /// <summary>
        /// Resets _addingShouldBeDeleted, then runs the opening preprocessor before the railing
        /// preprocessor. Copy and source outputs are drawn as one batch before everything else.
        /// Exceptions are logged and not rethrown, so callers that await see the call complete.
        /// </summary>
        public async Task NewShapesAsync(params IShapeOutput[] shapes)
        {
            try
            {
                _addingShouldBeDeleted = false;
                shapes = PreProcessShapes(shapes);
                shapes = PreProcessRailingShapes(shapes);
                var copyOutputs = shapes.OfType<CopyOutputDTO>();
                var sourceOutputs = shapes.OfType<SourceOutputDTO>();
                await NewShapesAsync(copyOutputs.Union<IShapeOutput>(sourceOutputs));
                // Enumerable.Except has set semantics, so duplicates among the remaining outputs
                // are also dropped.
                await NewShapesAsync(Enumerable.Except(Enumerable.Except(shapes, copyOutputs), sourceOutputs));
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
            }
        }
    }
}
