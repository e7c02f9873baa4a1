/*
 * Event handlers for the workspace connect mouse input, the CAD pipe, server calls and the
 * navigation and property panels to the shapes drawn in Rhino. CAD imports become text commands on
 * the pipe, and its replies pass straight to OnReceivedFromCAD. Cladding compute and merge post to
 * HTTP endpoints, then delete the returned sketches before creating the new ones, with a progress
 * window open the whole time. Selection and filter callbacks keep SelectedShapes, the highlight
 * state and the property window in step, and each one ends with ReDrawAllViews. Polygon-section
 * editing first clears a dedicated layer, then reads back one polyline from it and PUTs it to the
 * server.
 */
using Peldatro.Documentation.Application.Contracts.DTOs;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common.Json;
using Peldatro.Infra.Core;
using Peldatro.Plugin.Common;
using Peldatro.Plugin.UI;
using Peldatro.Plugin.UI.UserControls;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Room;
using Peldatro.Sketch.UI.UserControls;
using Peldatro.Sketch.UI;
using Peldatro.Solid.Application.Contracts.Dtos;
using Peldatro.Solid.Application.Contracts.Dtos.Cladding;
using Peldatro.Zoning.Application.Contracts.DTOs;
using MessagePack;
using Microsoft.AspNetCore.SignalR.Client;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net.Http;
using System.Net.WebSockets;
using System.Windows;
using static Rhino.Display.DisplayPipeline;
using static System.Math;
using Log = Serilog.Log;
using System.Runtime.InteropServices;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.Section;
using Peldatro.Plugin.Graphics.Services;
using Peldatro.Plugin.Graphics.Views;
using Newtonsoft.Json;

namespace Peldatro.Plugin.Graphics
{
    public partial class Workspace
    {
        /// <summary>
        /// 按下 右键回调
        /// </summary>
        /// <param name="obj"></param>
        private void MouseCallBack_RightMouseDown(System.Drawing.Point obj)
        {
            // Passes the screen point unchanged to RightMouseDown subscribers and does nothing if
            // none are attached.
            RightMouseDown?.Invoke(obj);
        }

        /// <summary>
        /// 抬起右键回调
        /// </summary>
        /// <param name="obj"></param>
        private void MouseCallBack_RightMouseUp(System.Drawing.Point obj)
        {
            // Same forwarding as the right-button press, for the release event.
            RightMouseUp?.Invoke(obj);
        }

        /// <summary>
        /// 关闭文档回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RhinoDoc_CloseDocument(object sender, Rhino.DocumentEventArgs e)
        {
            // Closing the Rhino document closes the pipe to CAD; the null-conditional skips this
            // when no pipe client exists.
            _pipeClient?.Close();
        }

        /// <summary>
        /// 从cad导入响应
        /// </summary>
        /// <param name="item"></param>
        private void OnImportFromCAD(ImportFromCADModel item)
        {
            // 重新打开cad
            if (!_pipeClient.IsStart())
            {
                // A pipe that is not running gets one start attempt here.
                _pipeClient.Start();
            }

            // Checked again after the start attempt: if the pipe is still down, the import is
            // dropped with no command sent and no message shown.
            if (!_pipeClient.IsStart()) return;

            // The grid entry "轴网" sends a single PeldatroReadGrid command with no arguments; every
            // other name goes through the per-element branch below.
            if (item.Name != "轴网")
            {
                // 判断点击 读取时 是否需要 清空底图xy
                bool isNeedResetOriginXy;

                // item.Name != _lastImportTf(上一次点击的三级菜单)
                // 都需要重置
                if ((string.IsNullOrEmpty(_lastImportTf) || item.Name == _lastImportTf) && CADGridOrigin.HasValue) 
                {
                    // The stored CAD origin is kept only when one already exists and either no
                    // earlier import was recorded or the same name was clicked again. Example:
                    // importing A twice keeps the origin on the second click; importing B after A
                    // resets it.
                    isNeedResetOriginXy = false;
                }
                else
                {
                    isNeedResetOriginXy = true;
                    // The origin is cleared locally before any command is sent, and the same true
                    // flag is appended to every command below.
                    CADGridOrigin = null;   // 重置
                }

                // Each checked element type sends its own command, in this fixed order: wall, wall
                // opening, room, shear wall, beam. The text is "Command Name|Flag", e.g.
                // "PeldatroReadWall A|True", because a bool formats as True or False.
                if (item.WallChecked) 
                    _pipeClient.SendCommand($"PeldatroReadWall {item.Name}|{isNeedResetOriginXy}");

                if (item.WallOpeningChecked)
                    _pipeClient.SendCommand($"PeldatroReadWallOpening {item.Name}|{isNeedResetOriginXy}");

                if (item.RoomChecked) 
                    _pipeClient.SendCommand($"PeldatroReadRoom {item.Name}|{isNeedResetOriginXy}");

                if (item.ShearWallChecked) 
                    _pipeClient.SendCommand($"PeldatroReadShearWall {item.Name}|{isNeedResetOriginXy}");

                if (item.BeamChecked) 
                    _pipeClient.SendCommand($"PeldatroReadBeam {item.Name}|{isNeedResetOriginXy}");

                // The name is recorded after sending, so the next call compares against it; it is
                // updated even when no box was checked.
                _lastImportTf = item.Name;
            }
            else 
            {
                _pipeClient.SendCommand($"PeldatroReadGrid");
            }
        }

        /// <summary>
        /// 从cad接收消息
        /// </summary>
        /// <param name="obj"></param>
        private void _pipeClient_OnReceived(string obj)
        {
            // The raw string from CAD goes to subscribers unparsed.
            OnReceivedFromCAD?.Invoke(obj);
        }

        /// <summary>
        /// 计算外围装饰
        /// <param name="ids"></param>
        /// </summary>
        private async void Navigations_ComputeOuterCladding(List<long> ids)
        {
            // Dispatcher.Invoke runs synchronously, so the progress window is shown before the
            // request starts.
            var progressWindow = new ProgressWindow();
            Application.Current.Dispatcher.Invoke(() =>
            {
                progressWindow.Show();
                Log.Information("正在计算...");
            });

            try
            {
                // Sends the selected typical floor ids; the reply lists the sketches to delete and
                // the new sketches to create.
                var result = await PeldatroClientCommunication.HttpPostAsync<SolidChangeBaseDto>(
                "/sketch/computeoutercladding",
                new ComputeOuterCladdingInputDTO() { TypicalFloorIds = ids },
                JsonSettings.JsonSerializerSettings);

                var needDeletes = result.DeleteSketchList.ToArray();
                // Deletions run before the new shapes are created.
                DeleteShapes(needDeletes);
                await NewShapesAsync(result.NewSketchList.ToArray());

                Log.Information("计算完成");
            }
            catch (System.Exception ex)
            {
                // Any exception, from the request or from applying its result, is only logged.
                Log.Error(ex.ToString());
            }
            finally
            {
                // Runs on success and failure alike, so the progress window is always closed.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    progressWindow.Close();
                });
            }
        }

        /// <summary>
        /// 楼层修改回调
        /// </summary>
        private void EditFloor_FloorsChanged()
        {
            // Any floor edit triggers a full Reload rather than a partial update.
            Reload?.Invoke();
        }

        /// <summary>
        /// 模型保存回调
        /// </summary>
        /// <param name="obj"></param>
        private async void BrepEditWindow_OnClickCommit(bool obj)
        {
            // True means commit the edited shape; false closes the editor view and its Rhino
            // panel.
            if (obj)
            {
                try
                {
                    var input = this.EditCladdingShape.Shape.GetShapeInput();
                    input.Id = this.EditCladdingShape.Id;
                    // Cladding shapes are committed through the solid hub's CommitAsync with a
                    // fresh Guid, which is added to _commits before the call is awaited.
                    if (this.EditCladdingShape.Shape is CladdingBaseOutputDTO)
                    {
                        var commitId = Guid.NewGuid();
                        _commits.Add(commitId);
                        await this._solidSocket.InvokeCoreAsync("CommitAsync", new object[] { commitId, input }, default);
                    }

                    // The two type checks are independent; a shape that matches neither sends
                    // nothing.
                    if (this.EditCladdingShape.Shape is OpeningFrameOutputDTO)
                    {
                        await this.CommitInputAsync(input, "add", "input");
                    }
                }

                catch (TimeoutException)
                {
                    // Timeouts, socket errors and invalid-operation errors are logged at
                    // information level; other exception types are not caught here.
                    Log.Information("加载超时");
                }
                catch (WebSocketException)
                {
                    Log.Information("连接异常");
                }
                catch (System.InvalidOperationException ex)
                {
                    Log.Information(ex.ToString());
                }
            }
            else
            {
                this.CladdingEditView?.Close();
                // The panel is closed on Rhino's UI thread; it is found by the GUID of the
                // BrepEditWindowPanelHost type.
                RhinoApp.InvokeOnUiThread(new Action(() =>
                {
                    var id = typeof(BrepEditWindowPanelHost).GUID;
                    Rhino.UI.Panels.ClosePanel(id);
                }));
            }
        }

        /// <summary>
        /// 前端区域树选择图元回调
        /// </summary>
        /// <param name="obj">图元id</param>
        /// <param name="typicalFloorId">从属典型层 id</param>
        private void Navigations_OnZoningSelected(long obj, long typicalFloorId)
        {
            // 切换当前典型层
            if (typicalFloorId != 0 && CurrentTypicalFloor.Id != typicalFloorId)
            {
                // The floor switches only when a nonzero floor id differs from the current one;
                // First throws if Floorlist has no floor with that id.
                var selectedTypicalFloorModel = Peldatro.Plugin.UI.UserControls.Navigations.Floorlist.First(x => x.Id == typicalFloorId);
                Peldatro.Plugin.UI.UserControls.Navigations.SwitchFloor(selectedTypicalFloorModel);
            }

            // An id of 0 means nothing was highlighted; otherwise the previous shape is unselected
            // first, so only one shape stays highlighted.
            if (_lastSelectShapeId != 0)
            {
                SelectPeldatroShape(_lastSelectShapeId, false);
            }

            SelectPeldatroShape(obj, true);
            // Remembered so the next tree selection can unselect it.
            _lastSelectShapeId = obj;

            ReDrawAllViews();
        }

        /// <summary>
        /// 初始化区域
        /// </summary>
        /// <param name="obj"></param>
        private async void Navigations_OnInitZoning(BuildingZoneOutputDTO obj)
        {
            // Shapes are created level by level, each awaited in turn: zone, unit buildings,
            // floors, then unit floors, suites and public areas.
            _buildingZoneOutputDTO = obj;
            await NewShapesAsync(new[] { obj });

            var unitBuildings = obj.UnitBuildings.ToArray();
            await NewShapesAsync(unitBuildings);

            var floors = obj.Floors.ToArray();
            await NewShapesAsync(floors);

            // 多联排 区域生成
            if (obj.UnitBuildings.Any())
            {
                // Suites and public areas are gathered from every unit floor of every unit
                // building.
                var unitFloors = obj.UnitBuildings.SelectMany(x => x.UnitFloors).ToArray();
                await NewShapesAsync(unitFloors);

                var unitSuites = unitFloors.SelectMany(x => x.Suites).ToArray();
                await NewShapesAsync(unitSuites);

                var unitPublics = unitFloors.SelectMany(x => x.Publics).ToArray();
                await NewShapesAsync(unitPublics);
            }
        }

        /// <summary>
        /// 合并外围装饰
        /// </summary>
        private async void Navigations_MergeOuterCladding()
        {
            // Same flow as the compute handler, but the request body is an empty object, so the
            // server chooses what to merge.
            var progressWindow = new ProgressWindow();
            Application.Current.Dispatcher.Invoke(() =>
            {
                progressWindow.Show();
                Log.Information("正在计算...");
            });
            try
            {
                var result = await PeldatroClientCommunication.HttpPostAsync<SolidChangeBaseDto>(
                "/solid/mergeoutercladding",
                    new { },
                    JsonSettings.JsonSerializerSettings
                    );

                var needDeletes = result.DeleteSketchList.ToArray();
                DeleteShapes(needDeletes);
                await NewShapesAsync(result.NewSketchList.ToArray());

                Log.Information("计算完成");

            }
            catch (System.Exception ex)
            {
                Log.Error(ex.ToString());
            }
            finally
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    progressWindow.Close();
                });
            }
        }

        /// <summary>
        /// 导入楼栋模型回调
        /// </summary>
        /// <param name="buildingId"></param>
        /// <param name="copyFloors"></param>
        private async void SelectProject_ImportBuilding(long buildingId, IEnumerable<CopyFloorModel> copyFloors)
        {
            // Unlike the cladding handlers, the window is shown inside the try, and the log call
            // runs outside the dispatcher.
            var progressWindow = new ProgressWindow();
            try
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    progressWindow.Show();
                });
                Log.Information("正在导入...");

                // Each CopyFloorModel maps to a CopyTypicalFloor with source id, destination id
                // and destination name; the hub result is not read, and completion is logged once
                // the call returns.
                await SketchClient.InvokeCoreAsync("ImportBuildingAsync", new object[]
                {
                    new ImportBuildingInputDTO
                    {
                        BuildingId = buildingId,
                        CopyTypicalFloors = copyFloors.Select(x => new CopyTypicalFloor
                                                    {
                                                        SrcTypicalFloorId = x.SourceFloorId,
                                                        DestinationTypicalFloorId = x.DestinationFloorId,
                                                        DestinationTypicalFloorName = x.DestinationFloorName
                                                    }).ToList()
                    }
                }, default);

                Log.Information("导入完成");
            }
            catch (TimeoutException)
            {
                Log.Information("加载超时");
            }
            catch (WebSocketException)
            {
                Log.Information("连接异常");
            }
            catch (System.InvalidOperationException)
            {
                // Invalid-operation errors are logged with the same message as socket errors.
                Log.Information("连接异常");
            }
            finally
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    progressWindow.Close();
                });
            }
        }

        /// <summary>
        /// DisplayPipeline_CalculateBoundingBox 每次空间发送改变都会调用 设定画笔时间绘图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DisplayPipeline_CalculateBoundingBox(object sender, CalculateBoundingBoxEventArgs e)
        {
            // Fires OnZooming each time Rhino computes the view bounding box, then caches the
            // pipeline in Display for later drawing.
            OnZooming?.Invoke();
            this.Display = e.Display;
        }

        /// <summary>
        /// PropertyWindow 详情列表 属性 图形 联动隐藏事件
        /// </summary>
        /// <param name="obj"></param>
        private void PropertyWindowFilter_OnFilterObjectTypesChanged(IEnumerable<long> obj)
        {
            // Selected shapes whose ids are not in the filter list are unselected.
            SelectPeldatroShape(SelectedShapes
                .Where(x => !obj.Contains(x.Id))
                .Select(x => x.Id).ToArray(),
                false);

            // Ids in the filter list that are not yet selected are then selected, so the highlight
            // ends up matching the list.
            var diffObj = obj.Where(x => !SelectedShapes.Any(s => s.Id == x)).ToArray();
            if (diffObj.Any())
            {
                SelectPeldatroShape(diffObj, true);
            }

            // The property panel is opened and filled on Rhino's UI thread; the as cast yields
            // null for shapes that do not implement IPropertyWindow.
            RhinoApp.InvokeOnUiThread(new Action(() =>
            {
                var id = typeof(PropertyPanelHost).GUID;
                Rhino.UI.Panels.OpenPanel(id);

                Peldatro.Sketch.UI.UserControls.PropertyWindow.SetOrigins(SelectedShapes.Select(x => x as IPropertyWindow).ToArray());
            }));

            ReDrawAllViews();
        }

        /// <summary>
        /// 属性窗口 详情过滤器回调
        /// </summary>
        /// <param name="obj"></param>
        private void PropertyWindow_OnDetailFilterOver(IEnumerable<long> obj)
        {
            // Each dropped shape is deselected before SelectedShapes is rebuilt. The list is
            // copied with ToList first, because SelectPeldatroShape may change SelectedShapes
            // while it is being walked.
            SelectedShapes.Where(x => !obj.Contains(x.Id)).ToList().ForEach(x => SelectPeldatroShape(x.Id, false));
            // SelectedShapes is replaced with only the kept shapes; an empty result clears the
            // property window instead of loading it.
            SelectedShapes = SelectedShapes.Where(x => obj.Contains(x.Id)).ToList();
            if (!SelectedShapes.Any())
            {
                Peldatro.Sketch.UI.UserControls.PropertyWindow.Clear();
            }
            else
            {
                Peldatro.Sketch.UI.UserControls.PropertyWindow.SetOrigins(SelectedShapes.Select(x => x as IPropertyWindow));
            }
            ReDrawAllViews();
        }

        /// <summary>
        /// 属性窗口 图元过滤器回调
        /// </summary>
        /// <param name="obj">所有的要显示的图元类型</param>
        private void PropertyWindow_OnFilterOver(IEnumerable<PeldatroObjectType> obj)
        {
            // Works like the detail filter, but keeps shapes by object type rather than by id.
            SelectedShapes.Where(x => !obj.Contains(x.ObjectType)).ToList().ForEach(x => SelectPeldatroShape(x.Id, false));
            SelectedShapes = SelectedShapes.Where(x => obj.Contains(x.ObjectType)).ToList();
            if (!SelectedShapes.Any())
            {
                Peldatro.Sketch.UI.UserControls.PropertyWindow.Clear();
            }
            else
            {
                Peldatro.Sketch.UI.UserControls.PropertyWindow.SetOrigins(SelectedShapes.Select(x => x as IPropertyWindow));
            }
            ReDrawAllViews();
        }
        // 四层分开设计-清空已选择图元
        public void ClearSelectShapes()
        {
            // Every shape is unselected before the list is cleared, so no highlight is left
            // behind.
            SelectPeldatroShape(SelectedShapes.Select(x => x.Id).ToArray(), false);
            SelectedShapes.Clear();
            ReDrawAllViews();
        }

        /// <summary>
        /// 根据专业显示图形
        /// </summary>
        private void ShowSketchForSolidView()
        {
            // Architecture layers are handled first, then Structure, with the same per-floor rule.
            ShowSketchForSolidView(Discipline.Architecture);
            ShowSketchForSolidView(Discipline.Structure);
        }

        private void ShowSketchForSolidView(Discipline discipline)
        {
            // Each floor looks up the layer path "{discipline}::Sketch::{floorName}", e.g.
            // "Architecture::Sketch::F1"; a missing layer returns -1 and is skipped. Child layers
            // are shown only for the current typical floor.
            foreach (string floorName in TypicalFloorNames)
            {
                int index = RhinoDoc.Layers.FindByFullPath($"{discipline}::Sketch::{floorName}", -1);
                if (index != -1)
                {
                    var parentLayer = RhinoDoc.Layers.FindIndex(index);
                    var childLayers = parentLayer.GetChildren();
                    PreSetLayerVisible(childLayers, floorName == CurrentTypicalFloor.Name);
                }
            }
        }

        private void PrepareEditPolygonSection()
        {
            // Layers are matched by short name, so objects are removed from every layer with that
            // name under any parent; the edit view is created only once.
            var layers = RhinoDoc.Layers.Where(x => x.Name == _editPolygonSectionLayerName).ToList();
            layers.ForEach(x =>
            {
                var objects = RhinoDoc.Objects.FindByLayer(x);
                RhinoDoc.Objects.RemoveRange(objects);
            });
            if (PolygonSectionEditView == null)
            {
                CreateViewForPolygonSection();
            }
        }

        private async void UpdatePolygonSection()
        {
            // First throws if no layer has this name, so the layer must exist before an update.
            var layer = RhinoDoc.Layers.First(x => x.Name == _editPolygonSectionLayerName);
            var objects = RhinoDoc.Objects.FindByLayer(layer);
            // Exactly one object is allowed; an empty layer or several objects show a message and
            // stop.
            if (objects.Count() != 1)
            {
                System.Windows.MessageBox.Show("一个截面只能有一个图形");
                return;
            }

            var obj = objects.First();

            if (obj.Geometry is not Rhino.Geometry.Curve)
            {
                System.Windows.MessageBox.Show("截面图形只能是多边形");
                return;
            }

            var curve = obj.Geometry as Rhino.Geometry.Curve;
            // The curve must convert to a polyline; a curve that does not, such as an arc, gets
            // the same message as non-curve geometry.
            if (curve.TryGetPolyline(out var polyline))
            {
                _editPolygonSection.Profile = polyline.ToPolylineCurve();
                try
                {
                    // On failure the error is logged and both windows stay open, so the user can
                    // retry.
                    await PeldatroClientCommunication.HttpPutAsync("/sketch/polygonsection", _editPolygonSection);
                }
                catch (System.Exception ex)
                {
                    Log.Error(ex.ToString());
                    return;
                }
                // Only after the PUT succeeds is the property window refreshed and the edit
                // windows closed.
                Peldatro.Sketch.UI.UserControls.PropertyWindow.RefreshData();
                _dynamicWindow.Close();
                PolygonSectionEditView.Close();
            }
            else
            {
                System.Windows.MessageBox.Show("截面图形只能是多边形");
            }
        }
    }
}
