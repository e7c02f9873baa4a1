/*
 * Connects workspace events to sketch editing. The first instance wires those events once. It
 * shows a floating menu beside a single selected sketch and keeps it placed while the view zooms.
 * It also turns move, copy, copy-to-floor, format-brush and input-update events into workspace
 * commits. InitDataAsync loads the sketch and solid shape lists concurrently from two socket
 * clients behind a progress window, guarded by a workspace flag. Transforms expand the inputs
 * through CopyBefore, fetch new Ids over HTTP, then copy and commit. Input updates rebuild each
 * sketch through the render object that SketchBaseObjectMap holds for its type, and static helpers
 * search Workspace.Instance.Shapes for walls, rooms, outlines and grids.
 */
#pragma warning disable IDE1006

#region

using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Graphics.Extensions;
using Peldatro.Plugin.Graphics.Interfaces;
using Peldatro.Plugin.Sketch;
using Peldatro.Plugin.Sketch.Extensions;
using Peldatro.Plugin.Sketch.RenderObjects;
using Peldatro.Plugin.UI.UserControls;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Sketch.Application.Contracts;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
using Peldatro.Sketch.Application.Contracts.Dtos.Grid;
using Peldatro.Sketch.UI;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using MessageBox = System.Windows.MessageBox;

#endregion

namespace Peldatro.Plugin.Sketch
{
    /// <summary>
    /// Abstract base for sketch plugins. Every instance, of any derived type, shares the static
    /// registry and the one-time event wiring below.
    /// </summary>
    public abstract class SketchPlugin : GraphicsPlugin
    {
        /// <summary>
        /// Registry from object type to render object. ShowMenu looks here for a menu for the
        /// selected sketch, and UpdateInputs looks here to rebuild inputs. A type with no entry
        /// gets no menu and is committed without a Build call.
        /// </summary>
        public static Dictionary<PeldatroObjectType, SketchBaseObject> SketchBaseObjectMap = new();


        /// <summary>
        /// Static, so only the first SketchPlugin constructed in the process wires the workspace
        /// events. Every later instance skips the wiring.
        /// </summary>
        private static bool _isInit { get; set; }
        protected abstract Discipline Discipline { get; }

        #region 继承

        /// <summary>
        /// Floating menu window. It is created on the first menu show and then reused, and every
        /// show, hide and move below works on this one instance.
        /// </summary>
        private DynamicWindow _dynamicWindow;

        /// <summary>
        /// Shape the menu was last opened for; Instance_OnZooming reads its segments to move the
        /// window. Deselecting does not clear it; the zoom handler is detached instead, so the
        /// window stops moving.
        /// </summary>
        private IShapeOutput _selectedShape;

        /// <summary>
        /// 强制构造初始化
        /// </summary>
        public SketchPlugin()
        {
            // The handlers are instance methods, so the events always call into the first
            // constructed instance, and _dynamicWindow and _selectedShape live on that instance.
            if (!_isInit)
            {
                _isInit = true;
                // TransformObjects and OnCopyToFloors both end in Instance_TransformObjectsAsync,
                // while UpdateInputs reaches only the same-serial-number update path.
                Workspace.Instance.TransformObjects += Instance_TransformObjects;
                Workspace.Instance.OnFormatBrush += PropertyWindow_OnFormatBrushBegin;
                Workspace.Instance.OnCopyToFloors += PropertyWindow_OnCopyToFloors;
                Workspace.Instance.ShapeSelect += Instance_ShapeSelect;
                Workspace.Instance.ShapeDeSelect += Instance_ShapeDeSelect;
                Workspace.Instance.OnDeletingShapes += Instance_OnDeletingShapes;
                Workspace.Instance.RefreshSolidData += Instance_RefreshSolidData;
                Workspace.Instance.UpdateInputs += Instance_UpdateInputs;
            }
        }

        /// <summary>
        /// Reloads solid shapes when the workspace raises RefreshSolidData. As an async void
        /// handler it returns to the event raiser at the first await, without waiting for the load.
        /// </summary>
        private async void Instance_RefreshSolidData()
        {
            await InitSolidAsync();
        }

        /// <summary>
        /// Deleting shapes hides the menu and detaches the zoom handler, so a later zoom cannot
        /// show the hidden window again. Dispatcher.Invoke runs the window calls on the WPF UI
        /// thread, whatever thread raised the event.
        /// </summary>
        private void Instance_OnDeletingShapes(IShapeInput[] obj)
        {
            if (_dynamicWindow != null)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Workspace.Instance.OnZooming -= Instance_OnZooming;
                    _dynamicWindow.Hide();
                });
            }
        }

        /// <summary>
        /// Same teardown as on delete. Both arguments are ignored, so any deselection hides the
        /// menu.
        /// </summary>
        private void Instance_ShapeDeSelect(IShapeOutput[] arg1, bool arg2)
        {
            if (_dynamicWindow != null)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Workspace.Instance.OnZooming -= Instance_OnZooming;
                    _dynamicWindow.Hide();
                });
            }
        }

        /// <summary>
        /// The menu appears only when the selection holds exactly one sketch input. OfType ignores
        /// non-sketch inputs, so a sketch plus a solid still shows it, while two sketches show
        /// nothing.
        /// </summary>
        private void Instance_ShapeSelect(IShapeInput[] objs)
        {
            SketchBaseInputDto[] sketchInputs = objs.OfType<SketchBaseInputDto>().ToArray();
            if (sketchInputs.Count() == 1)
            {
                ShowMenu(sketchInputs.First());
            }
        }

        /// <summary>
        /// Runs wholly on the UI thread. The sketch's render object must be in SketchBaseObjectMap,
        /// implement IMenu and expose a non-empty MenuHandlerMap. Otherwise nothing is shown and
        /// the window keeps its previous state.
        /// </summary>
        private void ShowMenu(SketchBaseInputDto sketchInput)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (SketchBaseObjectMap.TryGetValue(sketchInput.ObjectType, out SketchBaseObject renderObject))
                {
                    if (renderObject is IMenu menu)
                    {
                        // The menu receives the result of DeepClone rather than the selected input
                        // object itself.
                        menu.Input = sketchInput.DeepClone();
                        if (menu.MenuHandlerMap != null && menu.MenuHandlerMap.Any())
                        {
                            // Any exception in this block is swallowed, including First throwing
                            // when no workspace shape has the input's Id. Show is the last call,
                            // so a failure leaves the window unshown or where it was.
                            try
                            {
                                if (_dynamicWindow == null)
                                {
                                    _dynamicWindow = new DynamicWindow(menu.MenuHandlerMap, sketchInput);
                                    // Giving the WPF window Rhino's main window as owner keeps it
                                    // above that window and minimizes it along with it, so Topmost
                                    // can stay false.
                                    _ = new WindowInteropHelper(_dynamicWindow)
                                    {
                                        Owner = RhinoWindows.RhinoWinApp.MainWindow.Handle
                                    };
                                    _dynamicWindow.Topmost = false;
                                }
                                else
                                {
                                    // The reused window only takes the new handler map and input.
                                    _dynamicWindow.SetMenu(menu.MenuHandlerMap, sketchInput);
                                }
                                // Removing the handler before adding it leaves exactly one zoom
                                // subscription, however often the menu is shown. Removing a
                                // handler that is not attached does nothing.
                                Workspace.Instance.OnZooming -= Instance_OnZooming;
                                Workspace.Instance.OnZooming += Instance_OnZooming;
                                IShapeOutput output = Workspace.Instance.Shapes.First(x => x.Id == sketchInput.Id);
                                // Kept for Instance_OnZooming, which repeats this placement on
                                // every zoom.
                                _selectedShape = output;
                                BoundingBox boundingBox = output.Segments.GetBoundingBox();
                                Point3d max = boundingBox.Max;
                                // The Max corner of the shape's bounding box is projected to the
                                // screen. The window's left edge goes 10 to its right, and its
                                // vertical centre sits on it. For a screen point (500, 300) and
                                // ActualHeight 200 the window lands at Left 510, Top 200.
                                // ActualHeight is 0 before the first layout, so the first show
                                // puts Top at 300.
                                Point2d p = Workspace.Instance.GetSketchViewScreenPoint(max);
                                _dynamicWindow.Left = p.X + 10;
                                _dynamicWindow.Top = p.Y - _dynamicWindow.ActualHeight / 2;
                                // ShowActivated false shows the window without taking keyboard
                                // focus from Rhino.
                                _dynamicWindow.ShowActivated = false;
                                _dynamicWindow.Show();
                            }
                            catch (System.Exception)
                            {
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Repeats ShowMenu's placement on every zoom. The window hides as soon as any edge would
        /// leave the sketch view's screen rectangle and shows again once it fits.
        /// </summary>
        private void Instance_OnZooming()
        {
            if (_selectedShape != null && _dynamicWindow != null)
            {
                BoundingBox boundingBox = _selectedShape.Segments.GetBoundingBox();
                Point3d max = boundingBox.Max;
                Point2d p = Workspace.Instance.GetSketchViewScreenPoint(max);
                _dynamicWindow.Left = p.X + 10;
                _dynamicWindow.Top = p.Y - _dynamicWindow.ActualHeight / 2;
                // The bottom test adds 90 below the window, so it hides before reaching the view's
                // bottom. With Bottom 1000 and Height 200, Top 710 gives 1000 and hides the
                // window, while Top 709 gives 999 and keeps it shown.
                if (_dynamicWindow.Left + _dynamicWindow.Width > Workspace.Instance.SketchView.ScreenRectangle.Right
                        || _dynamicWindow.Left < Workspace.Instance.SketchView.ScreenRectangle.Left
                        || _dynamicWindow.Top < Workspace.Instance.SketchView.ScreenRectangle.Top
                        || _dynamicWindow.Top + _dynamicWindow.Height + 90 >= Workspace.Instance.SketchView.ScreenRectangle.Bottom)
                {
                    _dynamicWindow.Hide();
                }
                else
                {
                    _dynamicWindow.Show();
                }
            }
        }

        /// <summary>
        /// Workspace transforms are turned back into inputs. arg2 is passed on as
        /// objectsWillBeCopied, and no destination floor is given.
        /// </summary>
        private async void Instance_TransformObjects(IShapeOutput[] arg1, bool arg2, Transform arg3, bool isMirror)
        {
            await Instance_TransformObjectsAsync(arg1.Select(x => x.GetShapeInput()).ToArray(), arg2, arg3, null, isMirror);
        }

        #endregion

        #region 初始化数据

        /// <summary>
        /// Loads every sketch shape through the sketch socket client and does nothing when that
        /// client is missing or not connected. If the result is not an IShapeOutput[], adding the
        /// shapes is skipped, but the print-display script still runs and completion is still
        /// logged.
        /// </summary>
        private async Task InitSketchAsync()
        {
            try
            {
                Log.Information("正在加载草图数据");
                if (Workspace.Instance.SketchClient != null && Workspace.Instance.SketchClient.IsConnected)
                {
                    // GetListAsync is called with no arguments, and the is-pattern also rejects a
                    // null result.
                    if (await Workspace.Instance.SketchClient.InvokeCoreAsync("GetListAsync",
                        typeof(IShapeOutput[]), new object[] { }) is IShapeOutput[] shapes)
                    {
                        await Workspace.Instance.NewShapesAsync(shapes.ToArray());
                        // The current typical floor is applied again after the shapes are added,
                        // then the sketch is refreshed, redrawn and zoomed to extents, in that
                        // order.
                        Workspace.Instance.SwitchFloor(Workspace.Instance.CurrentTypicalFloor);
                        Workspace.Instance.RefreshSketch();
                        Workspace.Instance.SketchView.Redraw();
                        Workspace.Instance.SketchView.ActiveViewport.ZoomExtents();
                    }
                    // The false argument runs the script without echoing it to the command line,
                    // and its result is discarded.
                    _ = RhinoApp.RunScript("PrintDisplay S O enter", false);
                    Log.Information("草图加载完成");
                }
            }
            catch (System.TimeoutException)
            {
                // Only timeout, WebSocket and invalid-operation failures are logged and absorbed.
                // Any other exception reaches the awaiting InitDataAsync.
                Log.Information("加载超时");
            }
            catch (WebSocketException)
            {
                Log.Information("连接异常");
            }
            catch (System.InvalidOperationException)
            {
                Log.Information("连接异常");
            }
        }

        /// <summary>
        /// Same flow as InitSketchAsync, run against the solid client and ending with a redraw and
        /// zoom of the solid view. The RefreshSolidData event also runs it on its own.
        /// </summary>
        private async Task InitSolidAsync()
        {
            try
            {
                Log.Information("正在加载实体数据");
                if (Workspace.Instance.SolidClient != null && Workspace.Instance.SolidClient.IsConnected)
                {
                    if (await Workspace.Instance.SolidClient.InvokeCoreAsync("GetListAsync", typeof(IShapeOutput[]), new object[] { }) is IShapeOutput[] shapes)
                    {
                        await Workspace.Instance.NewShapesAsync(shapes.ToArray());
                        Workspace.Instance.SolidView.Redraw();
                        Workspace.Instance.SolidView.ActiveViewport.ZoomExtents();
                    }
                    Log.Information("实体加载完成");
                }
            }
            catch (System.TimeoutException)
            {
                Log.Information("加载超时");
            }
            catch (WebSocketException)
            {
                Log.Information("连接异常");
            }
            catch (System.InvalidOperationException)
            {
                Log.Information("连接异常");
            }
        }

        /// <summary>
        /// Runs once per workspace. The flag is set before any await, so a later call returns at
        /// once instead of loading a second time.
        /// </summary>
        protected override async Task InitDataAsync()
        {
            if (Workspace.Instance.IsInitSketchData)
            {
                return;
            }
            Workspace.Instance.IsInitSketchData = true;
            if (!Workspace.Instance.InitSocket)
            {
                // The socket clients are set up first because both loaders skip their work when
                // their client is absent or not connected.
                await Workspace.Instance.InitClientSocketAsync();
            }
            // Both loads start before the progress window opens, so they run concurrently with
            // each other and with showing the window.
            Task task1 = InitSketchAsync();
            Task task2 = InitSolidAsync();
            ProgressWindow progressWindow = new();
            Application.Current.Dispatcher.Invoke(() =>
             {
                 progressWindow.Show();
             });

            // The progress window closes only after both loads have finished.
            await Task.WhenAll(task1, task2);
            Application.Current.Dispatcher.Invoke(() =>
             {
                 progressWindow.Close();
             });
        }

        #endregion


        /// <summary>
        /// Copies the selected sketches to each chosen floor by moving them along Z by the
        /// difference in elevation, keeping the originals. Each floor is a separate transform, with
        /// its own Id request and commit, awaited one after another.
        /// </summary>
        private async void PropertyWindow_OnCopyToFloors(IShapeInput[] selectedShapes, FloorData[] destinationFloors)
        {
            // An empty destination list is logged and ignored.
            if (!destinationFloors.Any())
            {
                Log.Information("请选择需要复制到的楼层");
                return;
            }
            // Goes on only if at least one selected sketch has a non-zero TypicalFloorId. The
            // whole selection, not only those sketches, is then passed to the transform.
            if (selectedShapes.OfType<SketchBaseInputDto>().Where(x =>x.TypicalFloorId != 0).Select(x => x.Id).Any())
            {

                foreach (FloorData destinationFloor in destinationFloors)
                {
                    // Floors are compared by Id, and the current floor is skipped with a log
                    // entry.
                    if (destinationFloor.Id == Workspace.Instance.CurrentTypicalFloor.Id)
                    {
                        Log.Information("这是当前楼层，不需要复制");
                        continue;
                    }
                    else
                    {
                        // Example: a current elevation of 3000 and a destination of 9000 give dis
                        // 6000, a move of +6000 along Z. A lower destination gives a negative dis
                        // and a downward move.
                        double dis = destinationFloor.Elevation - Workspace.Instance.CurrentTypicalFloor.Elevation;
                        await Instance_TransformObjectsAsync(selectedShapes, true, Transform.Translation(Vector3d.ZAxis * dis), destinationFloor);
                    }
                }
            }
            else
            {
                Log.Information("请选择需要拷贝的草图");
            }
        }

        /// <summary>
        /// Only the first selected shape becomes the format source. It is cast with as, so a
        /// non-sketch first shape hands FormatObject a null input.
        /// </summary>
        private void PropertyWindow_OnFormatBrushBegin(IShapeInput[] selectedShapes)
        {
            if (selectedShapes.Any())
            {
                FormatObject formatObject = new(selectedShapes.First() as SketchBaseInputDto);
                formatObject.ExcuteCommand();
            }
        }

        /// <summary>
        /// Builds the dictionary shape that UpdateInputs takes, pairing each sketch with an empty
        /// string and a null value. Passing the same sketch twice makes Dictionary.Add throw.
        /// </summary>
        public static Dictionary<IShapeInput, (string, object)> GetDic(params SketchBaseInputDto[] sketches)
        {
            Dictionary<IShapeInput, (string, object)> dic = new();
            sketches.ForEach(s => dic.Add(s, ("", null)));
            return dic;
        }

        /// <summary>
        /// Shared path for move, copy, mirror and copy-to-floor. Inputs are cleaned and expanded,
        /// then each sketch is copied with the transform under a newly requested Id, and the copies
        /// are committed as additions. When objectsWillBeCopied is false, the sources go into the
        /// same commit as deletions, which turns the copy into a move.
        /// </summary>
        private async Task Instance_TransformObjectsAsync(IShapeInput[] transformInputs, bool objectsWillBeCopied, Transform transform, FloorData destinationFloor = null, bool isMirror = false)
        {
            // A lone opening is refused with a log entry and a message box. A selection of two or
            // more inputs passes even if it contains openings.
            if (transformInputs.Count() == 1 && transformInputs.First() is WallOpeningBaseInputDTO)
            {
                Log.Error("暂不支持单独门窗的处理，请与关联的墙体一起操作！");
                Workspace.ShowMessage("暂不支持单独门窗的处理，请与关联的墙体一起操作！", "提示", MessageBoxImage.Error);
                return;
            }
            // 专业草图数据清洗
            transformInputs = transformInputs.Where(x => !(x is ISolid)).ToList().DeepClone().ToArray();
            // The ISolid filter and DeepClone above run first. If no sketch input is left, as with
            // a selection of solids only, nothing is committed.
            if (!transformInputs.OfType<SketchBaseInputDto>().Any())
            {
                return;
            }
            List<IShapeInput> deletedShapes = new();
            List<IShapeInput> changedShapes = new();
            var ids = new List<long>();
            var index = 0;
            // Each sketch is replaced by whatever its CopyBefore returns, given the sketch outputs
            // on the sketch's own typical floor. Sketches with IsExtend set produce nothing, and
            // non-sketch inputs pass through as they are.
            transformInputs = transformInputs.SelectMany(x =>
            {
                if (x is SketchBaseInputDto sketchInput)
                {
                    if (sketchInput.IsExtend)
                    {
                        return Array.Empty<IShapeInput>();
                    }
                    else
                    {
                        return sketchInput.CopyBefore(Workspace.Instance.Shapes.OfType<SketchBaseOutputDto>().Where(s => s.TypicalFloorId == sketchInput.TypicalFloorId).ToList());
                    }
                }
                return new[] { x };
            }).ToArray();
            if (transformInputs.Any())
            {
                // One more Id than the expanded input count is requested, and the last one is
                // shared by every copy as CopyId. Example: three inputs request four Ids [a, b, c,
                // d]; the copies get a, b and c in order, and all get CopyId d.
                ids = await PeldatroClientCommunication.HttpGetAsync<List<long>>($"/sketch/Ids/nextId/{transformInputs.Count() + 1}");
            }
            else
            {
                return;
            }
            var copyId = ids.Last();
            // index advances only for sketch inputs. A non-sketch input leaves an Id unused and is
            // neither copied nor deleted.
            foreach (IShapeInput transformInput in transformInputs)
            {
                if (transformInput is SketchBaseInputDto shape)
                {
                    SketchBaseInputDto newShape = shape.Copy(transform, isMirror);
                    // SourceSketchId links each copy back to the sketch it was made from.
                    newShape.SourceSketchId = shape.Id;
                    newShape.Id = ids[index++];
                    newShape.CopyId = copyId;
                    if (destinationFloor != null)
                    {
                        // For copy-to-floor, the destination floor is mapped to
                        // ChangedTypicalFloorDTO, given the current floor's height as OldHeight,
                        // and passed to the copy's Copy overload.
                        ChangedTypicalFloorDTO destinationData = destinationFloor.MapTo<ChangedTypicalFloorDTO>();
                        destinationData.OldHeight = Workspace.Instance.CurrentTypicalFloor.Height;
                        newShape.Copy(destinationData);
                    }
                    changedShapes.Add(newShape);
                }
            }
            if (!objectsWillBeCopied)
            {
                // On a move, every expanded sketch input is deleted, including any that CopyBefore
                // added.
                deletedShapes = transformInputs.OfType<SketchBaseInputDto>().Select(x => (IShapeInput)x).ToList();
            }
            // Additions and deletions reach the workspace in a single commit tagged add and
            // transform.
            await Workspace.Instance.CommitTransformAsync(changedShapes.ToArray(), deletedShapes.ToArray(), "add", "transform");
        }

        /// <summary>
        /// 招笑修改输入流程
        /// 1.需要删除的（比如提取异形apartment）
        /// 2.修改事件监听回调函数，在删除的时候把删除的值给null，修改数据提交之前要删除的数据加入deletedShapes集合（参考人防分区）
        /// 3.获取deleteInput可能为Null 在调用这个方法的时候加入空判断 避免空引用异常
        /// </summary>
        /// <param name="objs"></param>
        /// <param name="deleteDto"></param>
        /// <returns></returns>
        public static void UpdateInputs(Dictionary<IShapeInput, (string, object)> objs, IShapeInput deleteDto = null)
        {
            // Only keys that are sketch inputs are handled, and the (string, object) values are
            // never read. A sketch whose type is registered is rebuilt by its render object and
            // collected, while an unregistered one is collected without a build. Openings with
            // UpdateWhenSameSN instead rebuild every opening that shares their serial number.
            List<IShapeInput> shapeInputs = new();
            List<IShapeInput> deleteShapes = new();
            // AddIf keeps a null deleteDto out of the delete list, and whether that list is empty
            // picks the commit path below.
            deleteShapes.AddIf(x => x != null, deleteDto);
            foreach (KeyValuePair<IShapeInput, (string, object)> obj in
                objs.Where(x => x.Key is SketchBaseInputDto))
            {
                // The registry lookup uses the key's ObjectType, and only registered types go
                // through the try block.
                if (SketchBaseObjectMap.ContainsKey(obj.Key.ObjectType))
                {
                    SketchBaseObject sketchBaseObject = SketchBaseObjectMap[obj.Key.ObjectType];
                    try
                    {
                        // 解决门窗编号同步修改问题 2023-10-31
                        if (obj.Key is WallOpeningBaseInputDTO wallOpeningInput && wallOpeningInput.UpdateWhenSameSN)
                        {
                            UpdateSameSNOpening(wallOpeningInput, shapeInputs, sketchBaseObject);
                        }
                        else
                        {
                            sketchBaseObject.Build(obj.Key as SketchBaseInputDto);
                            shapeInputs.Add(obj.Key);
                        }
                    }
                    catch (System.Exception e)
                    {
                        // A failed build is shown in a message box and that input stays out of the
                        // commit. The loop carries on with the remaining inputs.
                        MessageBox.Show(e.Message);
                    }
                }
                else
                {
                    shapeInputs.Add(obj.Key);
                }
            }
            // With no deletions the inputs are committed as an update; with deletions both lists
            // go through CommitAsync. If no input was collected, nothing is committed even when
            // deleteDto was given. Neither task is awaited.
            if (shapeInputs.Any() && !deleteShapes.Any())
            {
                _ = Workspace.Instance.CommitInputAsync(shapeInputs.ToArray(), "update", "input");
            }
            if (shapeInputs.Any() && deleteShapes.Any())
            {
                _ = Workspace.Instance.CommitAsync(shapeInputs.ToArray(), deleteShapes.ToArray());
            }
        }


        /// <summary>
        /// Takes the edits of openings whose 作用范围 is 编号下所有实例; each render object takes the rest.
        /// </summary>
        public void Instance_UpdateInputs(Dictionary<IShapeInput, (string, object)> objs)
        {
            UpdateInputs(objs.Where(x => x.Key is WallOpeningBaseInputDTO { UpdateWhenSameSN: true }).ToDictionary(x => x.Key, x => x.Value));
        }

        /// <summary>
        /// 更新同编号门窗
        /// </summary>
        /// <param name="wallOpeningInput"></param>
        /// <param name="newShapes"></param>
        /// <param name="sketchBaseObject"></param>
        private static void UpdateSameSNOpening(WallOpeningBaseInputDTO wallOpeningInput, List<IShapeInput> newShapes, SketchBaseObject sketchBaseObject)
        {
            // Siblings are workspace shapes on any floor with the same object type and serial
            // number but a different Id. The edited opening itself is the +1 in the final message.
            List<WallOpeningBaseOutputDTO> sameSNOpenings = Workspace.Instance.Shapes.Where(m => m.ObjectType == wallOpeningInput.ObjectType)
                .OfType<WallOpeningBaseOutputDTO>().Where(n => n.Id != wallOpeningInput.Id && n.SerialNumber == wallOpeningInput.SerialNumber).ToList();
            // count tallies successful builds, the edited opening's included. A build that throws
            // is swallowed and simply not counted.
            int count = 0;
            // Each case builds the edited opening, then copies its dimension fields onto the input
            // of each sibling with the matching output type and builds that. Only the fields a
            // case assigns are synced, and the siblings' other values stay as they were. A type
            // with no case builds and adds nothing, yet the message still appears with a count of
            // 0.
            switch (wallOpeningInput.ObjectType)
            {
                // Bay windows sync Height, SlabWidth and Width.
                case PeldatroObjectType.BayWindow:
                    BayWindowInputDTO bayWindow = wallOpeningInput as BayWindowInputDTO;
                    try
                    {
                        sketchBaseObject.Build(bayWindow);
                        newShapes.Add(bayWindow);
                        count++;
                    }
                    catch { }
                    sameSNOpenings.ForEach(m =>
                    {
                        if (m is BayWindowOutputDTO bayWindowOutput)
                        {
                            BayWindowInputDTO shape = bayWindowOutput.GetShapeInput() as BayWindowInputDTO;
                            shape.Height = bayWindow.Height;
                            shape.SlabWidth = bayWindow.SlabWidth;
                            shape.Width = bayWindow.Width;
                            try
                            {
                                sketchBaseObject.Build(shape);
                                newShapes.Add(shape);
                                count++;
                            }
                            catch { }
                        }
                    });
                    break;
                // Corner windows sync FirstWidth and SecondWidth besides Height and Width.
                case PeldatroObjectType.CornerWindow:
                    CornerWindowInputDTO cornerWindow = wallOpeningInput as CornerWindowInputDTO;
                    try
                    {
                        sketchBaseObject.Build(cornerWindow);
                        newShapes.Add(cornerWindow);
                        count++;
                    }
                    catch { }
                    sameSNOpenings.ForEach(m =>
                    {
                        if (m is CornerWindowOutputDTO cornerWindowOutput)
                        {
                            CornerWindowInputDTO shape = cornerWindowOutput.GetShapeInput() as CornerWindowInputDTO;
                            shape.Height = cornerWindow.Height;
                            shape.Width = cornerWindow.Width;
                            shape.FirstWidth = cornerWindow.FirstWidth;
                            shape.SecondWidth = cornerWindow.SecondWidth;
                            try
                            {
                                sketchBaseObject.Build(shape);
                                newShapes.Add(shape);
                                count++;
                            }
                            catch { }
                        }
                    });
                    break;
                // Unequal double doors sync LeftWidth and RightWidth besides Height and Width;
                // single and double doors below do the same.
                case PeldatroObjectType.UnequalDoubleDoor:
                    UnequalDoubleDoorInputDTO unequalDoubleDoor = wallOpeningInput as UnequalDoubleDoorInputDTO;
                    try
                    {
                        sketchBaseObject.Build(unequalDoubleDoor);
                        newShapes.Add(unequalDoubleDoor);
                        count++;
                    }
                    catch { }
                    sameSNOpenings.ForEach(m =>
                    {
                        if (m is UnequalDoubleDoorOutputDTO unequalDoubleDoorOutput)
                        {
                            UnequalDoubleDoorInputDTO shape = unequalDoubleDoorOutput.GetShapeInput() as UnequalDoubleDoorInputDTO;
                            shape.Height = unequalDoubleDoor.Height;
                            shape.Width = unequalDoubleDoor.Width;
                            shape.LeftWidth = unequalDoubleDoor.LeftWidth;
                            shape.RightWidth = unequalDoubleDoor.RightWidth;
                            try
                            {
                                sketchBaseObject.Build(shape);
                                newShapes.Add(shape);
                                count++;
                            }
                            catch { }
                        }
                    });
                    break;
                case PeldatroObjectType.SingleDoor:
                    SingleDoorInputDTO singleDoor = wallOpeningInput as SingleDoorInputDTO;
                    try
                    {
                        sketchBaseObject.Build(singleDoor);
                        newShapes.Add(singleDoor);
                        count++;
                    }
                    catch { }
                    sameSNOpenings.ForEach(m =>
                    {
                        if (m is SingleDoorOutputDTO singleDoorOutput)
                        {
                            SingleDoorInputDTO shape = singleDoorOutput.GetShapeInput() as SingleDoorInputDTO;
                            shape.Height = singleDoor.Height;
                            shape.Width = singleDoor.Width;
                            shape.LeftWidth = singleDoor.LeftWidth;
                            shape.RightWidth = singleDoor.RightWidth;
                            try
                            {
                                sketchBaseObject.Build(shape);
                                newShapes.Add(shape);
                                count++;
                            }
                            catch { }
                        }
                    });
                    break;
                case PeldatroObjectType.DoubleDoor:
                    DoubleDoorInputDTO doubleDoor = wallOpeningInput as DoubleDoorInputDTO;
                    try
                    {
                        sketchBaseObject.Build(doubleDoor);
                        newShapes.Add(doubleDoor);
                        count++;
                    }
                    catch { }
                    sameSNOpenings.ForEach(m =>
                    {
                        if (m is DoubleDoorOutputDTO doubleDoorOutput)
                        {
                            DoubleDoorInputDTO shape = doubleDoorOutput.GetShapeInput() as DoubleDoorInputDTO;
                            shape.Height = doubleDoor.Height;
                            shape.Width = doubleDoor.Width;
                            shape.LeftWidth = doubleDoor.LeftWidth;
                            shape.RightWidth = doubleDoor.RightWidth;
                            try
                            {
                                sketchBaseObject.Build(shape);
                                newShapes.Add(shape);
                                count++;
                            }
                            catch { }
                        }
                    });
                    break;
                // Slide doors sync LeavesCount and IsInsideWall besides Height and Width.
                case PeldatroObjectType.SlideDoor:
                    SlideDoorInputDTO slideDoor = wallOpeningInput as SlideDoorInputDTO;
                    try
                    {
                        sketchBaseObject.Build(slideDoor);
                        newShapes.Add(slideDoor);
                        count++;
                    }
                    catch { }
                    sameSNOpenings.ForEach(m =>
                    {
                        if (m is SlideDoorOutputDTO slideDoorOutput)
                        {
                            SlideDoorInputDTO shape = slideDoorOutput.GetShapeInput() as SlideDoorInputDTO;
                            shape.Height = slideDoor.Height;
                            shape.Width = slideDoor.Width;
                            shape.LeavesCount = slideDoor.LeavesCount;
                            shape.IsInsideWall = slideDoor.IsInsideWall;
                            try
                            {
                                sketchBaseObject.Build(shape);
                                newShapes.Add(shape);
                                count++;
                            }
                            catch { }
                        }
                    });
                    break;
                // Plain openings sync only Height and Width, and windows below do the same.
                case PeldatroObjectType.WallOpening:
                    WallOpeningInputDTO wallOpening = wallOpeningInput as WallOpeningInputDTO;
                    try
                    {
                        sketchBaseObject.Build(wallOpening);
                        newShapes.Add(wallOpening);
                        count++;
                    }
                    catch { }
                    sameSNOpenings.ForEach(m =>
                    {
                        if (m is WallOpeningOutputDTO wallOpeningOutput)
                        {
                            WallOpeningInputDTO shape = wallOpeningOutput.GetShapeInput() as WallOpeningInputDTO;
                            shape.Height = wallOpening.Height;
                            shape.Width = wallOpening.Width;
                            try
                            {
                                sketchBaseObject.Build(shape);
                                newShapes.Add(shape);
                                count++;
                            }
                            catch { }
                        }
                    });
                    break;
                case PeldatroObjectType.Window:
                    WindowInputDTO window = wallOpeningInput as WindowInputDTO;
                    try
                    {
                        sketchBaseObject.Build(window);
                        newShapes.Add(window);
                        count++;
                    }
                    catch { }
                    sameSNOpenings.ForEach(m =>
                    {
                        if (m is WindowOutputDTO windowOutput)
                        {
                            WindowInputDTO shape = windowOutput.GetShapeInput() as WindowInputDTO;
                            shape.Height = window.Height;
                            shape.Width = window.Width;
                            try
                            {
                                sketchBaseObject.Build(shape);
                                newShapes.Add(shape);
                                count++;
                            }
                            catch { }
                        }
                    });
                    break;
            }
            // Example: three siblings found, with one sibling build throwing, report a total of 4
            // and a success count of 3.
            _ = System.Windows.MessageBox.Show($"共计找到同编号【{wallOpeningInput.SerialNumber}】开口{sameSNOpenings.Count + 1}个，由于环境原因成功提交修改{count}个");
        }

        #region 静态方法区域

        /// <summary>
        /// 获取单位划分对象
        /// </summary>
        /// <returns></returns>
        public static UnitDividingOutputDTO GetUnitDividing()
        {
            // Searches shapes on every floor, not only the current one.
            IShapeOutput unitdividing = Workspace.Instance.Shapes.FirstOrDefault(x => x.ObjectType == PeldatroObjectType.UnitDividing);
            // The first UnitDividing shape is returned; if that shape is not a
            // UnitDividingOutputDTO the result is null.
            return unitdividing as UnitDividingOutputDTO;
        }

        /// <summary>
        /// 查找最近点位
        /// </summary>
        /// <param name="currPoint"></param>
        /// <returns></returns>
        public static Point3d FindClosesPoint(Point3d currPoint, double tolerance = 0)
        {
            // tolerance defaults to 0 here, which RhinoCommon's Curve.ClosestPoint treats as no
            // distance limit, so the nearest wall on the current floor is chosen at any distance.
            // With no wall found, the input point is returned as it is.
            WallOutputDto wall = FindWall(currPoint, tolerance);
            return wall == null ? currPoint : wall.BaseCurve.ClosestFiftyPoint(currPoint);
        }

        /// <summary>
        /// 查找最近的墙体
        /// </summary>
        /// <param name="currPoint"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static WallOutputDto FindWall(Point3d currPoint, double tolerance = 200)
        {
            try
            {
                // Only WallOutputDto shapes on the current typical floor are searched. A wall
                // qualifies when its base curve comes within tolerance of the point, and the
                // smallest distance wins, with ties going to the first found. Any exception yields
                // null, the same as no match.
                var walls = Workspace.Instance.Shapes.OfType<WallOutputDto>().Where(x => x.TypicalFloorId == Workspace.Instance.CurrentTypicalFloor.Id).ToList();
                double minDis = double.MaxValue;
                WallOutputDto wallOutput = null;
                foreach (WallOutputDto wall in walls)
                {
                    if (wall.BaseCurve.ClosestPoint(currPoint, out double t, tolerance))
                    {
                        Point3d pt = wall.BaseCurve.PointAt(t);
                        double dis = (currPoint - pt).Length;
                        if (dis < minDis)
                        {
                            minDis = dis;
                            wallOutput = wall;
                        }
                    }
                }
                return wallOutput;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 查找最近的非承重墙
        /// </summary>
        /// <param name="currPoint"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static WallBaseOutputDto FindNoBearingWall(Point3d currPoint, long exceptId = 0, double tolerance = 200)
        {
            try
            {
                // Same nearest-wall search, over WallBaseOutputDto shapes with Architecture
                // discipline on the current floor, leaving out the wall whose Id equals exceptId.
                var walls = Workspace.Instance.Shapes
                    .OfType<WallBaseOutputDto>()
                    .Where(x => x.Discipline == Discipline.Architecture)
                    .Where(x => x.TypicalFloorId == Workspace.Instance.CurrentTypicalFloor.Id)
                    .Where(x => x.Id != exceptId)
                    .ToList();
                double minDis = double.MaxValue;
                WallBaseOutputDto wallOutput = null;
                foreach (WallBaseOutputDto wall in walls)
                {
                    if (wall.BaseCurve.ClosestPoint(currPoint, out double t, tolerance))
                    {
                        Point3d pt = wall.BaseCurve.PointAt(t);
                        double dis = (currPoint - pt).Length;
                        if (dis < minDis)
                        {
                            minDis = dis;
                            wallOutput = wall;
                        }
                    }
                }
                return wallOutput;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 查找最近的承重墙
        /// </summary>
        /// <param name="currPoint"></param>
        /// <param name="exceptId">不参与计算的墙体Id</param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static WallBaseOutputDto FindBearingWall(Point3d currPoint, long exceptId = 0, double tolerance = 200)
        {
            try
            {
                // Same search, limited to walls with Structure discipline.
                var walls = Workspace.Instance.Shapes
                    .OfType<WallBaseOutputDto>()
                    .Where(x => x.TypicalFloorId == Workspace.Instance.CurrentTypicalFloor.Id)
                    .Where(x => x.Discipline == Discipline.Structure)
                    .Where(x => x.Id != exceptId)
                    .ToList();
                double minDis = double.MaxValue;
                WallBaseOutputDto wallOutput = null;
                foreach (WallBaseOutputDto wall in walls)
                {
                    if (wall.BaseCurve.ClosestPoint(currPoint, out double t, tolerance))
                    {
                        Point3d pt = wall.BaseCurve.PointAt(t);
                        double dis = (currPoint - pt).Length;
                        if (dis < minDis)
                        {
                            minDis = dis;
                            wallOutput = wall;
                        }
                    }
                }
                return wallOutput;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 判断附中线到最近房间向量与最近居室到中线向量的关系
        /// </summary>
        /// <param name="point">附中线上离居住最近点位</param>
        /// <param name="vector">附中线到附件居室的向量</param>
        /// <param name="wallId">附中线Id</param>
        /// <returns></returns>
        public static int FindLowerRoomVectorRelation(Point3d point, Vector3d vector, long wallId)
        {
            // Returns 0 if the wall is not found or has no related rooms. It also returns 0 if
            // fewer than two related rooms remain once rooms named 外轮廓 are dropped, or if the
            // first and last of them share a BottomHeight. Otherwise it returns IsParallelTo
            // against the direction from point to the lowest room's closest boundary point: 1 for
            // the same direction, -1 for the opposite, 0 for neither.
            var wall = Workspace.Instance.Shapes.OfType<WallOutputDto>().FirstOrDefault(m => m.Id == wallId);
            if (wall?.RelativeRoomIds == null || !wall.RelativeRoomIds.Any())
                return 0;
            var rooms = Workspace.Instance.Shapes.OfType<RoomOutputDto>().Where(m => wall.RelativeRoomIds.Contains(m.Id) && m.Name != "外轮廓");
            if (rooms.Count() < 2 || rooms.First().BottomHeight == rooms.Last().BottomHeight)
                return 0;
            Point3d roomPoint = Point3d.Origin;
            // A room replaces the pick only when its bottom is strictly lower, so among equal
            // bottoms the first wins. A room whose boundary ClosestPoint fails is skipped, and if
            // no room qualifies, roomPoint stays at the origin.
            int minHeight = 10000000;
            foreach (RoomOutputDto room in rooms)
            {
                if (minHeight > room.BottomHeight && room.Boundary.ClosestPoint(point, out double t))
                {
                    roomPoint = room.Boundary.PointAt(t);
                    minHeight = room.BottomHeight;
                }
            }
            return vector.IsParallelTo(roomPoint - point);
        }

        /// <summary>
        /// 查找到最近房间边界的向量
        /// </summary>
        /// <param name="currPoint"></param>
        /// <param name="typicalFloorId"></param>
        /// <param name="maxDistance"></param>
        /// <returns></returns>
        public static Vector3d FindToRoomVector(Point3d currPoint, long typicalFloorId, double maxDistance = 500)
        {
            // Only boundary points nearer than maxDistance + 1, on the given floor and outside
            // rooms named 外轮廓, are considered. The result points from the nearest such point to
            // currPoint. With maxDistance 500 and a boundary point 300 away, it is that 300-long
            // offset. With nothing in range, roomPoint stays at the origin and currPoint's
            // position vector comes back.
            Point3d roomPoint = Point3d.Origin;
            double minDis = maxDistance + 1;
            var rooms = Workspace.Instance.Shapes.OfType<RoomOutputDto>().Where(m => m.TypicalFloorId == typicalFloorId && m.Name != "外轮廓");
            foreach (RoomOutputDto room in rooms)
            {
                if (room.Boundary.ClosestPoint(currPoint, out double t))
                {
                    if (minDis > (currPoint - room.Boundary.PointAt(t)).Length)
                    {
                        minDis = (currPoint - room.Boundary.PointAt(t)).Length;
                        roomPoint = room.Boundary.PointAt(t);
                    }
                }
            }
            return currPoint - roomPoint;
        }

        /// <summary>
        /// 查找水平边界
        /// </summary>
        /// <param name="currPoint"></param>
        /// <param name="bottomHeight"></param>
        /// <param name="offset"></param>
        /// <param name="minWidth"></param>
        /// <param name="minHeight"></param>
        /// <returns></returns>
        public static Rectangle3d FindHorizontalBoundary(Point3d currPoint, int bottomHeight, int offset = 5000, int minWidth = 30000, int minHeight = 15000)
        {
            // Returns a world-XY rectangle centred on currPoint at z = bottomHeight. It is at
            // least minWidth by minHeight, widened so every vertex of every 外轮廓 room on any floor
            // lies at least offset inside it. With the defaults the half sizes start at 15000 and
            // 7500. A vertex 20000 away in X gives diffX 25000, so the rectangle spans 25000
            // either side of the point in X.
            Point3d basePoint = currPoint;
            int halfWidth = minWidth / 2;
            int halfHeight = minHeight / 2;
            var outLines = Workspace.Instance.Shapes.OfType<RoomOutputDto>().Where(m => m.Name == "外轮廓");
            foreach (RoomOutputDto outLine in outLines)
            {
                // Boundaries that cannot be read as a polyline are skipped. The int cast truncates
                // each distance before offset is added.
                if (outLine.Boundary != null && outLine.Boundary.TryGetPolyline(out Polyline polyline))
                {
                    foreach (Point3d point in polyline)
                    {
                        int diffX = (int)System.Math.Abs(basePoint.X - point.X) + offset;
                        int diffY = (int)System.Math.Abs(basePoint.Y - point.Y) + offset;
                        if (diffX > halfWidth)
                        {
                            halfWidth = diffX;
                        }
                        if (diffY > halfHeight)
                        {
                            halfHeight = diffY;
                        }
                    }
                }
            }
            return new Rectangle3d(Plane.WorldXY, new Point3d(currPoint.X - halfWidth, currPoint.Y - halfHeight, bottomHeight), new Point3d(currPoint.X + halfWidth, currPoint.Y + halfHeight, bottomHeight));
        }

        /// <summary>
        /// 查找附近两相交墙体
        /// </summary>
        /// <param name="currPoint"></param>
        /// <param name="maxDistance"></param>
        /// <param name="cornerPoint"></param>
        /// <param name="wall"></param>
        /// <param name="secondWall"></param>
        /// <returns></returns>
        public static bool FindTwoIntersectingWalls(Point3d currPoint, double maxDistance, double minLength, ref Point3d cornerPoint, ref WallOutputDto wall, ref WallOutputDto secondWall)
        {
            // Both walls are reset on entry. cornerPoint changes only when a qualifying pair is
            // found, and otherwise keeps the caller's value.
            wall = null;
            secondWall = null;
            // 收集所有符合条件的墙
            Dictionary<Point3d, List<WallOutputDto>> pointDic = new();
            // Walls from every floor that are longer than minLength are indexed by their start and
            // end points. Point3d keys match only on exactly equal coordinates, so walls share a
            // node only when their endpoints coincide exactly.
            foreach (WallOutputDto w in Workspace.Instance.Shapes.OfType<WallOutputDto>().ToArray())
            {
                if (w.BaseCurve != null && w.BaseCurve.GetLength() > minLength)
                {
                    if (!pointDic.ContainsKey(w.BaseCurve.PointAtStart))
                    {
                        pointDic.Add(w.BaseCurve.PointAtStart, new List<WallOutputDto>());
                    }
                    pointDic[w.BaseCurve.PointAtStart].Add(w);
                    if (!pointDic.ContainsKey(w.BaseCurve.PointAtEnd))
                    {
                        pointDic.Add(w.BaseCurve.PointAtEnd, new List<WallOutputDto>());
                    }
                    pointDic[w.BaseCurve.PointAtEnd].Add(w);
                }
            }

            // Only nodes shared by two or more walls and nearer than maxDistance + 1 are scanned.
            // The nearest and second-nearest walls, measured with ClosestFiftyPoint, are tracked
            // across all scanned nodes rather than per node. A new nearest wall pushes the old one
            // into second place.
            double minDistance = maxDistance + 1;
            double nearestDis = 10000000;
            double secondNearestDis = 20000000;
            // 筛选出两端相交墙的节点
            foreach (KeyValuePair<Point3d, List<WallOutputDto>> pair in pointDic)
            {
                if (pair.Value.Count > 1 && currPoint.DistanceTo(pair.Key) < minDistance)
                {
                    foreach (WallOutputDto w in pair.Value)
                    {
                        Point3d p = w.BaseCurve.ClosestFiftyPoint(currPoint);
                        double dis = currPoint.DistanceTo(p);
                        if (dis < nearestDis)
                        {
                            secondNearestDis = nearestDis;
                            secondWall = wall;
                            nearestDis = dis;
                            wall = w;
                        }
                        else if (dis < secondNearestDis && w != wall)
                        {
                            secondNearestDis = dis;
                            secondWall = w;
                        }
                        // The node becomes the corner only when both of the current best walls end
                        // at it. A node scanned later can overwrite it.
                        if (wall != null && secondWall != null && pair.Value.Contains(wall) && pair.Value.Contains(secondWall))
                        {
                            // cornerPoint is the scanned node at which both walls of the current
                            // pair end.
                            cornerPoint = pair.Key;
                        }
                    }
                }
            }
            // True once two distinct walls have been found.
            return wall != null && secondWall != null;
        }



        #endregion

        #region 轴网

        /// <summary>
        /// 获取所有轴网
        /// </summary>
        /// <returns></returns>
        public static List<OrthogonalGridOutputDTO> GetOrthogonalGridOutputDTOs()
        {
            // Returns grids from every floor.
            return Workspace.Instance.Shapes.OfType<OrthogonalGridOutputDTO>().ToList();
        }

        /// <summary>
        /// 获取点所在的轴网
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public static OrthogonalGridOutputDTO FindOrthogonalGrid(Point3d point)
        {
            try
            {
                // Returns the first grid, in workspace order, whose bounding box contains the
                // point. Any exception yields null, the same as no match.
                return Workspace.Instance.Shapes.OfType<OrthogonalGridOutputDTO>().FirstOrDefault(x =>
                {
                    x.GetBoundingBox(out Box box);
                    return box.Contains(point);
                });
            }
            catch
            {
                return null;
            }
        }

        #endregion
    }
}
