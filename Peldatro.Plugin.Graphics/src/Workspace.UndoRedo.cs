/*
 * Turns the end of each Rhino command into workspace state changes and undo/redo bookkeeping.
 * Command_EndCommand reads the command's English name: transform commands and BlockEdit set flags,
 * Delete splits selected shapes into whole-shape and sub-geometry deletions, and Undo/Redo pop a
 * tuple entry from one stack and replay it. Entries whose third item is null describe plain Rhino
 * objects, which are replayed directly on RhinoDoc.Objects with the inverse entry pushed onto the
 * other stack. Otherwise the shapes are queued in _deletingShapes and _changedShapes and sent
 * through CommitChangesAsync, and update entries also pop a parallel _updateHistories stack.
 * Objects gathered in _addObjects and _deleteObjects during the command become history entries and
 * are cleared at the end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;

using Peldatro.Abstract;
using Peldatro.Geometry;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.UI.UserControls;

using Mapster;

using Newtonsoft.Json;

using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.UI;

using RhinoColor = Rhino.Display.Color4f;
using RhinoPoint = Rhino.Geometry.Point;


namespace Peldatro.Plugin.Graphics
{
    public partial class Workspace
    {

        #region Update


        /// <summary>
        /// 主要用于命令状态变更
        /// </summary>
        private void Command_EndCommand(object sender, Rhino.Commands.CommandEventArgs e)
        {
            // Runs once per finished command; the name checks are separate ifs, but the names are
            // distinct, so only one branch acts for a given command.
            if (e.CommandEnglishName == "Drag" || e.CommandEnglishName == "Rotate" || e.CommandEnglishName == "Move")
            {
                _isTransforming = false;
            }

            if (e.CommandEnglishName == "BlockEdit")
            {
                BlockEditing = true;
            }

            // Each selected shape is either deleted whole or has only its selected sub-geometries
            // removed.
            if (e.CommandEnglishName == "Delete")
            {
                _deleting = false;
                foreach (var shape in SelectedShapes)
                {
                    try
                    {
                        // First throws when the shape is no longer in Shapes; that exception, like
                        // any other from the lookup or the comparison, lands in the catch and the
                        // shape is deleted whole.
                        var o = Shapes.First(x => x.Id == shape.Id);
                        // When IsGeometriesExist holds for the shape's rendered geometry, with
                        // Hatch and TextEntity objects left out, against the selected
                        // sub-geometries, the whole shape is queued for deletion.
                        if (IsGeometriesExist(RenderObjectMap[o.Id].Select(x => x.Geometry)
                                .Where(x => !(x is Hatch) && !(x is TextEntity)), _selectedSubGeometries))
                        {
                            _deletingShapes.Add(shape);
                        }
                        else
                        {
                            // Otherwise only the selected sub-geometries equal, by GeometryEquals,
                            // to one of this shape's segment geometries are passed on, so
                            // sub-geometries selected on other shapes are not sent for this one.
                            DeleteSubGeometries?.Invoke(shape,
                                _selectedSubGeometries.Where(x => o.Segments.Select(s => s.Geometry)
                                    .Any(g => GeometryBase.GeometryEquals(g, x))).ToArray());
                        }
                    }
                    catch (Exception)
                    {
                        _deletingShapes.Add(shape);
                    }
                }

                if (_deletingShapes.Any())
                {
                    // Listeners get the full list, openings included, before it is split.
                    OnDeletingShapes?.Invoke(_deletingShapes.ToArray());

                    // Side and slide openings go to their own events and are then dropped from the
                    // list, so the server delete below covers only the remaining shapes.
                    var sideOpens = _deletingShapes.OfType<SideOpenInputDTO>();

                    if (sideOpens.Any())
                        DeleteSideOpen?.Invoke(sideOpens.ToArray());

                    var slideOpens = _deletingShapes.OfType<SlideOpenInputDTO>();

                    if (slideOpens.Any())
                        DeleteSlideOpen?.Invoke(slideOpens.ToArray());

                    _deletingShapes = _deletingShapes.Except(sideOpens).Except(slideOpens).ToList();

                    if (_deletingShapes.Any())
                    {
                        // Selection and the property window are cleared only when a server delete
                        // is sent; deleting openings alone leaves them as they are.
                        CommitChangesAsync(commandType: "delete", opEnvName: "input", opEnvDescription: "请求服务器删除");
                        SelectedShapes.Clear();
                        _selectedSubGeometries.Clear();
                        PropertyWindow.Clear();
                    }


                }

                // Selected plain Rhino objects are recorded in _deleteObjects, which the end of
                // this method turns into a history entry.
                if (_selectRhinoObjects.Any())
                {
                    //删除对象
                    _deleteObjects.AddRange(_selectRhinoObjects.ToArray());
                }
            }

            if (e.CommandEnglishName == "Undo")
            {
                // The early return also skips the clearing of _addObjects and _deleteObjects and
                // the reset of _isInCommand at the end of the method.
                if (!_unDohistories.Any()) return;
                // Entry layout: Item2 is the kind (add, delete or update), Item3 holds shapes or
                // is null for plain Rhino objects, Item4 holds related shapes, Item5 holds object
                // snapshots.
                var op = _unDohistories.Pop();
                if (op.Item2 == "add")
                {
                    if (op.Item3 == null) //撤销的是添加模型
                    {
                        // The inverse entry reuses the same snapshots, so redo can re-add this
                        // geometry after it is deleted here.
                        _reDohistories.Push((Guid.NewGuid(), "delete", null, null, op.Item5));

                        RhinoDoc.Objects.Delete(op.Item5.Select(x => x.Id), true);
                    }
                    else //撤销的是添加图形
                    {
                        // Undoing an added shape deletes its inputs; in both lists, sketch inputs
                        // with IsExtend true are filtered out and all other inputs are kept.
                        _deletingShapes.AddRange(op.Item3.Select(x => x.GetShapeInput())
                            .Where(x =>
                                (x is SketchBaseInputDto dto && !dto.IsExtend) ||
                                !(x is SketchBaseInputDto)));

                        _changedShapes.AddRange(op.Item4.Select(x => x.GetShapeInput())
                            .Where(x =>
                                (x is SketchBaseInputDto dto && !dto.IsExtend) ||
                                !(x is SketchBaseInputDto)));

                        // UpdateId runs on the accumulated changed shapes before the commit is
                        // requested.
                        UpdateId(_changedShapes);

                        CommitChangesAsync(commandType: "delete", opEnvName: "undo", opEnvDescription: "撤销");
                    }
                }

                if (op.Item2 == "delete")
                {
                    if (op.Item3 == null) //撤销的是删除模型
                    {
                        var list = new List<RhinoObject>();

                        _addingShouldBeDeleted = false;
                        foreach (var d in op.Item5)
                        {
                            // Re-added objects get new ids from the document, so the redo entry is
                            // built from the found objects rather than from op.Item5.
                            var id = RhinoDoc.Objects.Add(d.Geometry);
                            var obj = RhinoDoc.Objects.Find(id);
                            list.Add(obj);
                        }

                        //插入撤销的操作
                        _reDohistories.Push((Guid.NewGuid(), "add", null, null, GetPeldatroObjects(list.ToArray())));
                    }
                    else
                    {
                        _deletingShapes.AddRange(op.Item3.Select(x => x.GetShapeInput())
                            .Where(x =>
                                (x is SketchBaseInputDto dto && !dto.IsExtend) ||
                                !(x is SketchBaseInputDto)));

                        _changedShapes.AddRange(op.Item4.Select(x => x.GetShapeInput())
                            .Where(x =>
                                (x is SketchBaseInputDto dto && !dto.IsExtend) ||
                                !(x is SketchBaseInputDto)));

                        UpdateId(_changedShapes);

                        // Undoing a shape deletion is sent to the server as an add.
                        CommitChangesAsync(commandType: "add", opEnvName: "undo", opEnvDescription: "撤销");
                    }
                }

                else if (op.Item2 == "update")
                {
                    // _updateHistories is popped in step with update entries; its Item2 maps a
                    // shape Id to the state to restore, and Pop throws if that stack is empty.
                    var updateHistoryMap = _updateHistories.Pop().Item2;

                    // Shapes with a stored earlier state are restored to it; for example, with
                    // shapes A and B and only A in the map, A is changed back and B is deleted
                    // below.
                    _changedShapes.AddRange(op.Item3.Where(x => updateHistoryMap.ContainsKey(x.Id))
                        .Select(x => updateHistoryMap[x.Id].GetShapeInput()));

                    if (op.Item3.Any(x => !updateHistoryMap.ContainsKey(x.Id)))
                    {
                        _deletingShapes.AddRange(op.Item3
                            .Where(x => !updateHistoryMap.ContainsKey(x.Id))
                            .Select(x => x.GetShapeInput())
                            .Where(x =>
                                (x is SketchBaseInputDto dto && !dto.IsExtend) ||
                                !(x is SketchBaseInputDto)));
                    }

                    CommitChangesAsync(commandType: "update", opEnvName: "undo", opEnvDescription: "撤销");
                }

                // Cleared after every undo, whichever branch ran.
                _addingShouldBeDeleted = false;
            }

            if (e.CommandEnglishName == "Redo")
            {
                if (!_reDohistories.Any()) return;
                // Redo entries carry the kind of the undo that produced them, so a delete entry is
                // replayed by re-adding and an add entry by deleting.
                var op = _reDohistories.Pop();
                if (op.Item2 == "delete")
                {
                    if (op.Item3 == null) //重做的是删除模型
                    {
                        var list = new List<RhinoObject>();

                        _addingShouldBeDeleted = false;
                        foreach (var d in op.Item5)
                        {
                            // As in undo, new ids are assigned, so the undo entry is built from
                            // the re-added objects.
                            var id = RhinoDoc.Objects.Add(d.Geometry);
                            var obj = RhinoDoc.Objects.Find(id);
                            list.Add(obj);
                        }

                        //插入撤销的操作
                        _unDohistories.Push((Guid.NewGuid(), "add", null, null, GetPeldatroObjects(list.ToArray())));
                    }
                    else
                    {
                        _deletingShapes.AddRange(op.Item3.Select(x => x.GetShapeInput())
                            .Where(x =>
                                (x is SketchBaseInputDto dto && !dto.IsExtend) ||
                                !(x is SketchBaseInputDto)));

                        _changedShapes.AddRange(op.Item4.Select(x => x.GetShapeInput())
                            .Where(x =>
                                (x is SketchBaseInputDto dto && !dto.IsExtend) ||
                                !(x is SketchBaseInputDto)));

                        UpdateId(_changedShapes);

                        // Redoing an undone shape addition is sent to the server as an add.
                        CommitChangesAsync(commandType: "add", opEnvName: "redo", opEnvDescription: "请求服务器");
                    }
                }

                if (op.Item2 == "add")
                {
                    if (op.Item3 == null) //重做的是添加模型
                    {
                        // The inverse entry is pushed before the delete and reuses the same
                        // snapshots.
                        _unDohistories.Push((Guid.NewGuid(), "delete", null, null, op.Item5));
                        RhinoDoc.Objects.Delete(op.Item5.Select(x => x.Id), true);
                    }
                    else //重做的是添加图形
                    {
                        _deletingShapes.AddRange(op.Item3.Select(x => x.GetShapeInput())
                            .Where(x =>
                                (x is SketchBaseInputDto dto && !dto.IsExtend) ||
                                !(x is SketchBaseInputDto)));

                        _changedShapes.AddRange(op.Item4.Select(x => x.GetShapeInput())
                            .Where(x =>
                                (x is SketchBaseInputDto dto && !dto.IsExtend) ||
                                !(x is SketchBaseInputDto)));

                        UpdateId(_changedShapes);

                        // Redoing an undone shape deletion is sent to the server as a delete.
                        CommitChangesAsync(commandType: "delete", opEnvName: "redo", opEnvDescription: "请求服务器");
                    }
                }

                else if (op.Item2 == "update")
                {
                    // Unlike undo, every Id in Item3 is looked up with the indexer, so each must
                    // be a key of the map or the lookup throws.
                    var updateHistoryMap = _updateHistories.Pop().Item2;

                    _changedShapes.AddRange(op.Item3.Select(x => updateHistoryMap[x.Id].GetShapeInput())
                        .Where(x =>
                            (x is SketchBaseInputDto dto && !dto.IsExtend) ||
                            !(x is SketchBaseInputDto)));

                    CommitChangesAsync(commandType: "update", opEnvName: "redo", opEnvDescription: "请求服务器");
                }

                _addingShouldBeDeleted = false;
            }

            // Objects added during the command become an add entry: on the redo stack after Undo,
            // on the undo stack after any other command, Redo included.
            if (_addObjects.Any())
            {
                if (e.CommandEnglishName != "Undo")
                {
                    _unDohistories.Push((Guid.NewGuid(), "add", null, null, _addObjects.ToArray()));
                }
                else
                {
                    _reDohistories.Push((Guid.NewGuid(), "add", null, null, _addObjects.ToArray()));
                }
            }

            // Deleted objects are routed to the stacks by the same rule.
            if (_deleteObjects.Any())
            {
                if (e.CommandEnglishName != "Undo")
                {
                    _unDohistories.Push((Guid.NewGuid(), "delete", null, null, _deleteObjects.ToArray()));
                }
                else
                {
                    _reDohistories.Push((Guid.NewGuid(), "delete", null, null, _deleteObjects.ToArray()));
                }
            }

            // Clearing here keeps one command's objects out of the next command's entry.
            _addObjects.Clear();
            _deleteObjects.Clear();
            _isInCommand = false;
        }

        /// <summary>
        /// Snapshots keep the id and a deep copy of the geometry, so later edits to the document
        /// object do not change the stored history.
        /// </summary>
        private PeldatroObject[] GetPeldatroObjects(RhinoObject[] objs) => objs
            .Select(x => new PeldatroObject(x.Id, x.Geometry.DeepClone())).ToArray();

        /// <summary>
        /// Single-object form of the snapshot above.
        /// </summary>
        private PeldatroObject GetPeldatroObject(RhinoObject obj) =>
            new PeldatroObject(obj.Id, obj.Geometry.DeepClone());


        /// <summary>
        /// For each shape, removes the document objects in the group named after the shape's Id,
        /// then the group itself; shapes with no such group are skipped.
        /// </summary>
        private void DeleteShapesByGroup(IShapeOutput[] items
            )
        {
            // 删除同一文件形成的代表对象
            foreach (var item in items)
            {
                // The group is found by the Id's default string form, so it must have been named
                // the same way.
                var group = RhinoDoc.Groups.FindName(item.Id.ToString());
                if (group != null)
                {
                    var objs = RhinoDoc.Objects.GetObjectList(ObjectType.AnyObject)
                        .Where(x => x.GetGroupList().Contains(group.Index));

                    RhinoDoc.Objects.RemoveRange(objs.ToArray());
                    RhinoDoc.Groups.Delete(group);
                }
            }

            // Views are redrawn once after the loop, even when no group was found.
            ReDrawAllViews();
        }

        #endregion

    }
}
