/*
 * Sends user edits to the server and applies the server's replies to the workspace. Property-panel
 * edits to cameras, sheets and drawings go out as sequential HTTP PUTs. Shape edits go through
 * CommitAsync, which sends them over a sketch socket or a solid socket; both sockets are created
 * on first use. Only one wall, slab or square-column commit is sent at a time, and later ones wait
 * in _cacheWallCommits until SketchSocket_OnChangeShapes sees a wall-type change from the server
 * and replays them. That handler also records undo/redo history for commits whose ids are in
 * _commits, then deletes and renders the shapes.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Plugin.Graphics.Services;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.UI;
using Mapster;
using Microsoft.AspNetCore.SignalR.Client;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Point = System.Drawing.Point;
using System.Reflection;
using Peldatro.Common;
using Newtonsoft.Json;
using Serilog;
using System.Linq.Expressions;
using System.Net.WebSockets;
using Peldatro.Shared.Events;
using Peldatro.Solid.Application.Contracts.Dtos.Cladding;
using Peldatro.Documentation.Application.Contracts.DTOs;

using Sketch = Peldatro.Sketch.Application.Contracts.Dtos;

namespace Peldatro.Plugin.Graphics
{
    public partial class Workspace
    {
        /// <summary>
        /// Maps and PUTs each sheet one at a time, using its SheetSubSetId as the query value. Any
        /// exception is logged and not rethrown, so a failure partway leaves the earlier sheets
        /// updated and raises no DrawingChange.
        /// </summary>
        private async Task UpdateSheetAsync(IEnumerable<SheetInputDTO> sheets)
        {
            try
            {
                foreach (var input in sheets)
                {
                    var op = input.MapTo<SheetInputDTO, SheetOperationDTO>();
                    // Each request is awaited before the next one starts, so sheets reach the
                    // server in enumeration order.
                    await PeldatroClientCommunication.HttpPutAsync($"/documentation/sheetset/sheet/update?sid={input.SheetSubSetId}", op);
                }  
                // The sequence is a lazy filter built by the caller, so Any runs the filter again;
                // DrawingChange is raised once per batch and not at all for an empty batch.
                if (sheets.Any())
                {
                    Events.DrawingChange();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Same flow as UpdateSheetAsync, but for drawings on the drawing update route; exceptions
        /// are logged and swallowed in the same way.
        /// </summary>
        private async Task UpdateDrawingAsync(IEnumerable<DrawingInputDTO> drawings)
        {
            try
            {
                foreach (var input in drawings)
                {
                    var op = input.MapTo<DrawingInputDTO, DrawingOperationDTO>();
                    await PeldatroClientCommunication.HttpPutAsync($"/documentation/sheetset/drawing/update?sid={input.SheetSubSetId}", op);
                }    
                if (drawings.Any())
                {
                    Events.DrawingChange();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// 属性面板数据改变后回调
        /// </summary>
        private async void PropertyWindow_OnUpdateShapes(Dictionary<IPropertyWindow, (string propertyName, object oldValue)> obj)
        {
            // Cameras, then sheets, then drawings are each awaited in turn, so their server
            // updates never overlap; UpdateInputs fires only after all three finish.
            var cameras = obj.Where(x => x.Key is DrawingCameraInputDTO).Select(x => x.Key as DrawingCameraInputDTO);
            await UpdateCameraAsync(cameras, obj);

            var sheets = obj.Where(x => x.Key is SheetInputDTO).Select(x => x.Key as SheetInputDTO);
            await UpdateSheetAsync(sheets);

            var drawings = obj.Where(x => x.Key is DrawingInputDTO).Select(x => x.Key as DrawingInputDTO);
            await UpdateDrawingAsync(drawings);

            // Forwards every changed entry, whatever its kind, with its property name and old
            // value, keyed by the same object cast to IShapeInput.
            UpdateInputs?.Invoke(obj.ToDictionary(x => x.Key as IShapeInput, x => x.Value));
        }

        /// <summary>
        /// 双击形体
        /// </summary>
        /// <param name="point"></param>
        private void MouseCallBack_MouseDoubleClick(Point point)
        {
            // Double-clicking with no selection or a multiple selection does nothing; only a
            // single selected shape is reported, together with the click point.
            if (SelectedShapes.Count() == 1)
            {
                ShapeDoubleClick?.Invoke((SelectedShapes.First(), point));
            }
        }
        /// <summary>
        /// 获取绘图中心点
        /// </summary>
        /// <returns></returns>
        public Point GetViewCenter()
        {
            // Adds the solid view's width to the sketch view's, so the centre spans both views
            // starting from the sketch view's left edge. Example: sketch Left 0, width 800 and
            // solid width 400 give x = 600.
            var width = SketchView.ClientRectangle.Width + SolidView.ClientRectangle.Width;
            // Without a third view, y is the middle of the sketch view; with one, y is the sketch
            // view's bottom edge (Top + Height).
            return new Point(SketchView.ClientRectangle.Left + width / 2, SketchView.ClientRectangle.Top + (ThirdView == null ? SketchView.ClientRectangle.Height / 2 : SketchView.ClientRectangle.Height));
        }
        /// <summary>
        /// 初始化服务端socket
        /// </summary>
        /// <returns></returns>
        private async Task InitSkectchSocketAsync()
        {
            // The flag is set before connecting, so a second call cannot create another socket; it
            // stays true even if Connect throws, so InitClientSocketAsync will not retry.
            InitSketchSocket = true;
            _sketchSocket = new SketchSocket();
            _sketchSocket.Connected += SketchSocket_Connected;
            _sketchSocket.OnChangeShapes += SketchSocket_OnChangeShapes;
            _sketchSocket.OnNewShapes += SketchSocket_OnNewShapes;
            _sketchSocket.OnDeleteShapes += SketchSocket_OnDeleteShapes;
            _sketchSocket.OnReconnected += SketchSocket_OnReconnected;
            _sketchSocket.OnError += SketchSocket_OnError;
            _sketchSocket.OnTypicalFloorsChanged += SketchSocket_OnTypicalFloorsChanged;

            // Handlers are attached before connecting, so events raised during or right after the
            // connection are not lost.
            await _sketchSocket.Connect(_sketchHost);
        }

        private void SketchSocket_OnTypicalFloorsChanged(TypicalFloorsData e,bool refreshData)
        {
            // Dispatcher.Invoke runs the refresh on the WPF UI thread and blocks the socket
            // callback until it finishes; a reload happens only when refreshData is true.
            Application.Current.Dispatcher.Invoke(() =>
            {
                UI.UserControls.Navigations.Instance.RefreshFlooorData(e.BuildingId, CurrentTypicalFloor); 
                if (refreshData)
                {
                    Navigation_Reload();
                }
            });
        }

        public async Task InitClientSocketAsync()
        {
            // The flags make each socket get set up at most once, sketch first and then solid.
            if (!InitSketchSocket)
            {
                await InitSkectchSocketAsync();
            }
            if (!InitSolidSocket)
            {
                await InitSolidClientAsync();
            }
        }

        /// <summary>
        /// 显示错误信息
        /// </summary>
        /// <param name="message"></param>
        public static void ShowMessage(string message, string title, MessageBoxImage messageBoxImage = MessageBoxImage.Error)
        {
            var type = typeof(MessageBox);
            // Uses reflection to call MessageBox's non-public ShowCore, so the raw handle of
            // Rhino's main window can be the owner; the public overloads take a WPF Window.
            var methodInfo = type.GetMethod("ShowCore", BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.InvokeMethod);
            methodInfo.Invoke(null, new object[] { RhinoWindows.RhinoWinApp.MainWindow.Handle, message, title, MessageBoxButton.OK, messageBoxImage, MessageBoxResult.None, MessageBoxOptions.None });
        }

        public static MessageBoxResult ShowOptionMessage(string message, string title)
        {
            var type = typeof(MessageBox);
            var methodInfo = type.GetMethod("ShowCore", BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.InvokeMethod);
            // Shows OK/Cancel with Cancel as the default result and returns the button the user
            // chose.
            return (MessageBoxResult)methodInfo.Invoke(null, new object[] { RhinoWindows.RhinoWinApp.MainWindow.Handle, message, title, MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.Cancel, MessageBoxOptions.None });
        }
        /// <summary>
        /// 服务端socket异常
        /// </summary>
        /// <param name="obj"></param>
        private void SketchSocket_OnError(string obj, bool isWallBase)
        {
            // Logs the error and shows it modally. For a wall-type error it reopens the wall gate
            // so the next wall commit is sent at once; cached commits stay queued until a
            // wall-type change arrives.
            Log.Error(obj);
            ShowMessage(obj, "异常", MessageBoxImage.Error);
            if (isWallBase)
            {
                LastWallCommitResult = true;
            }
        }
        /// <summary>
        /// 服务端socket连接
        /// </summary>
        private void SketchSocket_Connected()
        {
            SkectchConnected?.Invoke();
        }
        /// <summary>
        /// 服务端socket发起数据改变
        /// </summary>
        private void SketchSocket_OnChangeShapes(Guid commitId, string commitType, string from, IShapeOutput[] news, IShapeOutput[] deletes)
        {
            // Wall-type means any added or deleted wall, slab or square column, the same test
            // CommitAsync uses to close the gate.
            bool isWallBase = false;
            // A commit that adds or deletes any wall, slab or square column counts as wall-type;
            // such a server change confirms the pending wall commit.
            if (news.Any(x => x.ObjectType == PeldatroObjectType.Wall || x.ObjectType == PeldatroObjectType.Slab || x.ObjectType == PeldatroObjectType.SquareColumn) || deletes.Any(x => x.ObjectType == PeldatroObjectType.Wall || x.ObjectType == PeldatroObjectType.Slab || x.ObjectType == PeldatroObjectType.SquareColumn))
            {
                isWallBase = true;
            }
            if (isWallBase)
            {
                // The server's wall-type change ends the pending wall commit, so the gate reopens
                // before any cached commits are replayed.
                LastWallCommitResult = true;
                if (_cacheWallCommits.Item1.Any() || _cacheWallCommits.Item2.Any())
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // ToArray copies the cache before the lists are cleared below. The
                        // replayed CommitAsync sees an open gate, sends immediately and closes the
                        // gate again. Its Task is not awaited.
                        CommitAsync(_cacheWallCommits.Item1.ToArray(), _cacheWallCommits.Item2.ToArray());
                    });
                    _cacheWallCommits.Item1.Clear();
                    _cacheWallCommits.Item2.Clear();
                }
            }
            // Only commits that this client started are recorded in history; changes from other
            // sources are rendered but cannot be undone here.
            if (_commits.Contains(commitId))
            {
                if (commitType == "update")
                {
                    // Saves the shapes' current local versions before NewShapesAsync below
                    // replaces them, so an update can be undone. Repeated ids in news would make
                    // Add throw.
                    Dictionary<long, IShapeOutput> historyShapes = new Dictionary<long, IShapeOutput>();
                    foreach (var shape in news)
                    {
                        if (Shapes.Any(x => x.Id == shape.Id))
                        {
                            historyShapes.Add(shape.Id, Shapes.First(x => x.Id == shape.Id));
                        }
                    }
                    _updateHistories.Push((commitId, historyShapes));
                }
                // A change that came from undo goes on the redo stack; every other change goes on
                // the undo stack.
                if (!from.Equals("undo"))
                {
                    if (commitType != "update")
                    {
                        // RenderObjectMap is checked before the deletes and news below are
                        // applied, so only shapes that are actually new and shapes still on screen
                        // are recorded.
                        _unDohistories.Push((commitId, commitType, news.Where(x => !RenderObjectMap.ContainsKey(x.Id)).ToArray(), deletes.Where(x => RenderObjectMap.ContainsKey(x.Id)).ToArray(), null));
                    }
                    else
                    {
                        _unDohistories.Push((commitId, commitType, news, deletes, null));
                    }
                }
                else
                {
                    if (commitType != "update")
                    {
                        _reDohistories.Push((commitId, commitType, news.Where(x => !RenderObjectMap.ContainsKey(x.Id)).ToArray(), deletes.Where(x => RenderObjectMap.ContainsKey(x.Id)).ToArray(), null));
                    }
                    else
                    {
                        _reDohistories.Push((commitId, commitType, news, deletes, null));
                    }
                }
            }
            // Deletes run before news, so a shape that is both removed and re-added ends up
            // rendered. NewShapesAsync is not awaited, so the handler returns before rendering
            // finishes.
            if (deletes.Any())
            {
                DeleteShapes(deletes);
            }
            if (news.Any())
            {
                NewShapesAsync(news);
            }
        }
        /// <summary>
        /// 初始化固体端Socket
        /// </summary>
        /// <returns></returns>
        public async Task InitSolidClientAsync()
        {
            InitSolidSocket = true;
            _solidSocket = new SolidSocket();
            _solidSocket.OnSaveSolids += _solidSocket_OnSaveSolids;
            _solidSocket.OnDeleteSolids += _solidSocket_OnDeleteSolids;
            // Solid-side changes use the same handler as sketch changes, so they share the gate,
            // history and rendering path.
            _solidSocket.OnChangeShapes += SketchSocket_OnChangeShapes;
            await _solidSocket.Connect(_solidHost); 
        }

        private void ZoningSocket_OnChangeShapes(Guid arg1, long arg2, IShapeOutput[] arg3)
        {
            // Renders only the shapes in arg3; the id and number arguments are ignored.
            NewShapesAsync(arg3);
        }

        private void _solidSocket_OnDeleteSolids(object sender, IShapeOutput[] e)
        {
            DeleteShapes(e);
        }

        private void _solidSocket_OnSaveSolids(object sender, IShapeOutput[] e)
        {
            NewShapesAsync(e);
        }

        private async Task CommitChangesAsync(string commandType, string opEnvName, string opEnvDescription = "请求服务器")
        {
            // Sends all accumulated changed and deleting shapes in one commit, then empties both
            // lists. Note the argument order: the description becomes the message, commandType the
            // commit type, and opEnvName the source.
            await CommitAsync(_changedShapes.ToArray(), _deletingShapes.ToArray(), opEnvDescription, commandType, opEnvName);

            _changedShapes.Clear();
            _deletingShapes.Clear();
        }

        public async Task CommitAsync(IShapeInput input, IShapeInput delete)
        {
            // A null delete is allowed here, because CommitAsync removes null entries.
            await CommitAsync(new[] { input }, new[] { delete });
        }

        public async Task CommitAsync(IShapeInput[] inputs, IShapeInput[] deletes)
        {
            await CommitAsync(inputs, deletes, "正在保存", "add", "input");
        }

        public async Task UpdateEditCladdingShapeAsync(Brep brep)
        {
            // Changes only the local copy of the shape being edited: a cladding gets the brep as
            // its only body and as its first segment's geometry, and an opening frame gets it as
            // its split body. The shape is then re-rendered without sending a commit.
            var editShape = EditCladdingShape.Shape;
            if(editShape is CladdingBaseOutputDTO cladding)
            {
                cladding.Body = new List<Brep>() { brep };
                cladding.Segments.First().Geometry = brep;
            }
            // Reads Shape again so the opening-frame check runs on its own, separate from the
            // cladding branch.
            editShape = EditCladdingShape.Shape;
            if (editShape is OpeningFrameOutputDTO openingFrame)
            {
                openingFrame.SplitBody = brep;
                openingFrame.Segments.First().Geometry = brep;
            }
            await NewShapesAsync(new IShapeOutput[] { EditCladdingShape.Shape});
            GetEditCladdingObject();
        }

        public async Task CommitInputAsync(IShapeInput input, string commitType = "add", string from = "input")
        {
            if(input is SketchBaseInputDto sketchBaseInput)
            {
                // A nonzero floor id is overwritten with the current typical floor; an id of zero
                // is left unchanged. Example: id 5 while floor 7 is current becomes 7, with floor
                // 7's name.
                if (sketchBaseInput.TypicalFloorId != 0)
                {
                    sketchBaseInput.TypicalFloorId = CurrentTypicalFloor.Id;
                    sketchBaseInput.TypicalFloorName = CurrentTypicalFloor.Name;
                }
               
                if (sketchBaseInput is ExtrudableSketchBaseInputDTO extrudable)
                {
                    // Extrudable inputs always take the current floor's height, whatever their
                    // floor id.
                    extrudable.TypicalFloorHeight = CurrentTypicalFloor.Height;
                }
            }
            var inputs = new[] { input };
            await CommitAsync(inputs, new IShapeInput[0], $"正在保存{input.DisplayName}", commitType, from);
        }

        public async Task CommitInputAsync(IShapeInput[] inputs, string commitType = "add", string from = "input")
        {
            await CommitAsync(inputs, new IShapeInput[0], $"正在保存", commitType, from);
        }

        public async Task CommitAsync(IShapeInput[] news, IShapeInput[] deletes, string message = "正在保存", string commitType = "add", string from = "input")
        {
            var uiForm = new ProgressWindow();
            bool isWallBase = false;
            try
            {
                // Null arrays become empty arrays and null entries are removed, so the checks
                // below never see null.
                news = news == null ? new IShapeInput[0] : news;
                deletes = deletes == null ? new IShapeInput[0] : deletes;
                news = news.Where(x => x != null).ToArray();
                deletes = deletes.Where(x => x != null).ToArray();

                Log.Information(message);
                if (!InitSocket)
                {
                    await InitClientSocketAsync();
                }

                if (news.Where(x => x != null).Any(x => x.ObjectType == PeldatroObjectType.Wall || x.ObjectType == PeldatroObjectType.Slab || x.ObjectType == PeldatroObjectType.SquareColumn) || deletes.Where(x => x != null).Any(x => x.ObjectType == PeldatroObjectType.Wall || x.ObjectType == PeldatroObjectType.Slab || x.ObjectType == PeldatroObjectType.SquareColumn))
                {
                    isWallBase = true;
                }
                // While a wall-type commit is still pending, wall-type commits are only cached,
                // and the method returns without contacting the server.
                if (isWallBase && !LastWallCommitResult)
                {
                    _cacheWallCommits.Item1.AddRange(news);
                    _cacheWallCommits.Item2.AddRange(deletes);
                }
                else
                {
                    if (isWallBase)
                    {
                        // Closes the gate until the server's wall-type change or an error reopens
                        // it.
                        LastWallCommitResult = false;
                    }
                    var commitId = Guid.NewGuid();

                    // The id is registered before sending, so the server's reply, which may arrive
                    // before the send finishes, is recognised as this client's commit.
                    _commits.Add(commitId);

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        uiForm.Show();
                    });
                    // If any new shape is an ISolid, only the first new shape is sent, to the
                    // solid socket; the deletes, commit type and source are not sent.
                    if (news.Any(x => x is ISolid))
                    {
                        await _solidSocket.InvokeCoreAsync("CommitAsync", new object[] { commitId, news.First() });
                    }
                    else
                    {
                        await _sketchSocket.InvokeCoreAsync("CommitAsync", new object[] { commitId, commitType, from, news.ToArray(), deletes.ToArray() });
                    }
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        uiForm.Close();
                    });
                    Log.Information("操作完成");
                }
            }
            catch(TimeoutException)
            {
                // Timeouts, socket failures and invalid-operation errors each reopen the wall gate
                // and close the progress window. Any other exception type goes to the caller.
                if (isWallBase)
                {
                    LastWallCommitResult = true;
                }
                Application.Current.Dispatcher.Invoke(() =>
                {
                    uiForm.Close();
                });
                Log.Information("加载超时");
            }
            catch(WebSocketException) 
            {
                if (isWallBase)
                {
                    LastWallCommitResult = true;
                }
                Application.Current.Dispatcher.Invoke(() =>
                {
                    uiForm.Close();
                });
                Log.Information("连接异常");
            }
            catch (InvalidOperationException ex)
            {
                if (isWallBase)
                {
                    LastWallCommitResult = true;
                }
                Application.Current.Dispatcher.Invoke(() =>
                {
                    uiForm.Close();
                });
                Log.Information(ex.ToString());
            }
        }

        /// <summary>
        /// 变换操作修改完后，commit到服务端
        /// </summary>
        /// <returns></returns>
        public async Task CommitTransformAsync(IShapeInput[] inputs, IShapeInput[] deletes, string commitType = "add", string from = "transform")
        {
            // Same as CommitAsync, except the source defaults to "transform".
            await CommitAsync(inputs, deletes, $"正在保存", commitType, from);
        }
    }
}
