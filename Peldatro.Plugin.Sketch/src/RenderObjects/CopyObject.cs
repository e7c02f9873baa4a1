/*
 * Manages a copy frame: a region that mirrors or translates the sketches found inside a source
 * frame onto a target typical floor. Right-click menus on an inactive frame offer Activate, which
 * clones the source sketches into the frame, and Edit, which lets the user pick points to move or
 * re-mirror the frame before recommitting its input. Changes to the discipline list in
 * UpdateInputs delete and re-clone sketches for the disciplines that differ. The point-picking
 * steps share _basePoint and _sourceOutput with their dynamic-draw handlers, so each method sets
 * these fields before it registers the handler that reads them.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.UI.UserControls;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Sketch.Application.Contracts;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.Copy;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using Color = System.Drawing.Color;

namespace Peldatro.Plugin.Sketch.RenderObjects
{
    public class CopyObject : SketchBaseObject
    {
        /// <summary>
        /// First picked point (base of the move, or start of the mirror axis); the dynamic-draw
        /// handlers measure the cursor against it, so it is set before each second pick begins.
        /// </summary>
        private Point3d _basePoint;

        /// <summary>
        /// Source frame output cached by ResetMirror and RotateMirror so the mirror preview
        /// handlers can redraw its region on every cursor move.
        /// </summary>
        private SourceOutputDTO _sourceOutput;

        private static bool _init;

        protected override bool _needGetPoint { get => false; }

        /// <summary>
        /// No preview: the frame is drawn from its input by the workspace.
        /// </summary>
        public override void Build()
        {
        }

        /// <summary>
        /// Scans every Discipline enum value and keeps those whose ToName() appears in the given
        /// strings, so unknown strings are ignored and the result follows enum declaration order.
        /// For example, two matching names yield a list of two values.
        /// </summary>
        private List<Discipline> GetDisciplines(string[] disciplineStrs)
        {
            List<Discipline> disciplines = new List<Discipline>();
            foreach (var value in Enum.GetValues(typeof(Discipline)))
            {
                if (disciplineStrs.Contains(((Discipline)value).ToName()))
                {
                    disciplines.Add((Discipline)value);
                }
            }

            return disciplines;
        }

        /// <summary>
        /// Only inputs tagged "DisciplineStrs" trigger syncing. Disciplines listed in the DTO but
        /// absent from the parsed strings go to the add set, and the reverse goes to the delete
        /// set. The delete commit is awaited before the add commit.
        /// </summary>
        public async override void UpdateInputs(params KeyValuePair<IShapeInput, (string, object)>[] shapeInputs)
        {
            base.UpdateInputs(shapeInputs);
            foreach (var input in shapeInputs)
            {
                if (input.Value.Item1 == "DisciplineStrs")
                {
                    var newDisciplines = GetDisciplines(input.Value.Item2 as string[]);
                    var newRange = input.Key as CopyInputDTO;
                    var addDisciplines = newRange.Disciplines.Except(newDisciplines);
                    var deleteDisciplines = newDisciplines.Except(newRange.Disciplines);
                    if (deleteDisciplines.Any())
                    {
                        await Workspace.Instance.CommitDeleteAsync(GetDeleteCopyInputs(newRange, deleteDisciplines));
                    }

                    if (addDisciplines.Any())
                    {
                        await Workspace.Instance.CommitInputAsync(GetAddSourceInputs(newRange, addDisciplines), "add", "input");
                    }
                }
            }
        }

        /// <summary>
        /// Clones sketches of the given disciplines from the source frame's region into this copy.
        /// The first ToList materializes the floor and discipline filter before InRegion runs on
        /// each sketch. Extended sketches are skipped, and each remaining input is copied through
        /// the frame's Xform and mirror flag.
        /// </summary>
        private IShapeInput[] GetAddSourceInputs(CopyInputDTO copyInput, IEnumerable<Discipline> addDisciplines)
        {
            var sourceOutput = Workspace.Instance.Shapes.First(x => x.Id == copyInput.SourceId) as SourceOutputDTO;
            // 找到相交区域的草图
            var cloneSketches = Workspace.Instance.Shapes.OfType<SketchBaseOutputDto>()
                .Where(x => x.TypicalFloorId == sourceOutput.TypicalFloorId && addDisciplines.Contains(x.Discipline))
                .ToList()
                .Where(x => x.InRegion(sourceOutput.Region) && !x.IsExtend)
                .Select(x => x.GetShapeInput() as SketchBaseInputDto).ToArray()
                .Select(s => s.Copy(copyInput.Xform, copyInput.IsMirror)).ToArray();
            // 找到当前层型号
            if (copyInput.TypicalFloorId != sourceOutput.TypicalFloorId)
            {
                // When the target floor differs from the source floor, it is mapped to a
                // ChangedTypicalFloorDTO and given the source floor's height as OldHeight, so each
                // clone can be re-based from the old height to the new floor.
                var changedTypicalFloor = PeldatroAutoMapper.MapTo<ChangedTypicalFloorDTO>(Navigations.Floorlist.First(x => x.Id == copyInput.TypicalFloorId));
                var floor = Navigations.Floorlist.First(x => x.Id == sourceOutput.TypicalFloorId);
                changedTypicalFloor.OldHeight = floor.Height;
                cloneSketches.ForEach(n => n.Copy(changedTypicalFloor));
            }

            var ids = new List<long>();
            if (cloneSketches.Any())
            {
                // Asks the server for one fresh id per clone. Indexing below relies on at least
                // that many ids coming back. No request is made when there is nothing to clone.
                ids = PeldatroClientCommunication
                    .HttpGet<List<long>>($"/sketch/Ids/nextId/{cloneSketches.Count()}");
            }

            int index = 0;
            cloneSketches.ForEach(n =>
            {
                // The original id is kept as SourceSketchId and CopyId ties the clone to this
                // frame before the clone receives its new id.
                n.SourceSketchId = n.Id;
                n.CopyId = copyInput.Id;
                n.Id = ids[index++];
            });

            return cloneSketches;
        }

        private IShapeInput[] GetDeleteCopyInputs(CopyInputDTO copyInput, IEnumerable<Discipline> deleteDisciplines)
        {
            // Selects existing sketches on the copy's own floor, inside the copy's region, for the
            // removed disciplines. These are the targets for CommitDeleteAsync.
            return Workspace.Instance.Shapes.OfType<SketchBaseOutputDto>()
                .Where(x => x.TypicalFloorId == copyInput.TypicalFloorId && deleteDisciplines.Contains(x.Discipline))
                .ToList()
                .Where(x => x.InRegion(copyInput.Region))
                .Select(x => x.GetShapeInput() as SketchBaseInputDto).ToArray();
        }

        protected override void SetMenuHandlerMap()
        {
            // The map is reset on every call, so an activated frame ends up with no menu entries
            // at all.
            _menuHandlerMap = new();
            var copy = Input as CopyInputDTO;
            if (copy.IsActivate)
            {
                return;
            }

            _menuHandlerMap.Add(new MenuView
            {
                DisplayName = "激活",
                EnglishName = "Activate",
            }, ActivateCopy);

            _menuHandlerMap.Add(new MenuView
            {
                DisplayName = "编辑",
                EnglishName = "Edit",
            }, Edit);
        }

        private bool ExistSketchInRegion()
        {
            // Checks the current typical floor, not the copy's stored floor, and excludes the
            // frame itself by id. Any other sketch whose InRegion test passes blocks activation.
            var input = Input as CopyInputDTO;
            var typicalFloorId = Workspace.Instance.CurrentTypicalFloor.Id;
            var results = Workspace.Instance.Shapes.OfType<SketchBaseOutputDto>()
                                   .Where(x => x.TypicalFloorId == typicalFloorId)
                                   .Where(x => x.Id != input.Id)
                                   .Where(x => x.InRegion(input.Region));

            return results.Any();
        }

        /// <summary>
        /// Same cloning as GetAddSourceInputs, but for every discipline in the frame's own list.
        /// ActivateCopy uses it.
        /// </summary>
        private IShapeInput[] GetSourceInputs()
        {
            var copyInput = Input as CopyInputDTO;
            // 找到相交区域的草图
            var sourceOutput = Workspace.Instance.Shapes.First(x => x.Id == copyInput.SourceId) as SourceOutputDTO;
            var sketches = Workspace.Instance.Shapes.OfType<SketchBaseOutputDto>()
                .Where(x => x.TypicalFloorId == sourceOutput.TypicalFloorId
                && copyInput.Disciplines.Contains(x.Discipline)).ToList()
                .Where(x => x.InRegion(sourceOutput.Region) && !x.IsExtend)
                .Select(x => x.GetShapeInput() as SketchBaseInputDto).ToArray()
                .Select(s => s.Copy(copyInput.Xform, copyInput.IsMirror)).ToArray();
            // 找到当前层型号
            if (copyInput.TypicalFloorId != sourceOutput.TypicalFloorId)
            {
                var changedTypicalFloor = PeldatroAutoMapper.MapTo<ChangedTypicalFloorDTO>(Navigations.Floorlist.First(x => x.Id == copyInput.TypicalFloorId));
                var floor = Navigations.Floorlist.First(x => x.Id == sourceOutput.TypicalFloorId);
                changedTypicalFloor.OldHeight = floor.Height;
                sketches.ForEach(n => n.Copy(changedTypicalFloor));
            }

            var ids = new List<long>();
            if (sketches.Any())
            {
                ids = PeldatroClientCommunication
                    .HttpGet<List<long>>($"/sketch/Ids/nextId/{sketches.Count()}");
            }

            int index = 0;
            sketches.ForEach(n =>
            {
                n.SourceSketchId = n.Id;
                n.CopyId = copyInput.Id;
                n.Id = ids[index++];
            });

            return sketches;
        }

        private void ActivateCopy()
        {
            // Activation is refused with a message box while any sketch already sits in the frame,
            // so clones never mix with existing drawings.
            if (ExistSketchInRegion())
            {
                System.Windows.MessageBox.Show("当前副本框中存在草图，无法激活，请删除后再选择激活");
                return;
            }

            var input = Input as CopyInputDTO;
            // The flag is set before the commit so the frame input sent alongside the clones
            // already reads as activated. It is appended to the clone array so everything goes out
            // in one commit.
            input.IsActivate = true;
            var currentInputs = GetSourceInputs().Append(input).ToArray();
            Workspace.Instance.CommitInputAsync(currentInputs, "add", "input");
        }

        private void EditCopy()
        {
            // Two picks: a base point, then a destination point with a live red preview. Both are
            // flattened to the current floor elevation so the move stays horizontal. Cancelling
            // either pick leaves the input untouched.
            var getPointCopy = new BaseGetPoint();
            var copyInput = Input as CopyInputDTO;
            getPointCopy.SetCommandPrompt("请确定拷贝的基点");
            getPointCopy.Get();
            if (getPointCopy.Result() == GetResult.Cancel)
            {
                return;
            }

            _basePoint = getPointCopy.Point();
            _basePoint.Z = Graphics.Workspace.Instance.CurrentTypicalFloor.Elevation;

            getPointCopy = new BaseGetPoint();
            getPointCopy.SetCommandPrompt("请移动范围框到你需要的位置");
            getPointCopy.OnGetPointDynamicDraw += GetPoint_OnGetPointDynamicDrawOfCopy;
            getPointCopy.Get();
            if (getPointCopy.Result() == GetResult.Cancel)
            {
                return;
            }

            var endPoint = getPointCopy.Point();
            endPoint.Z = Graphics.Workspace.Instance.CurrentTypicalFloor.Elevation;
            // For example, base (0,0) and end (5,3) give a translation of (5,3,0).
            var moveTransform = Transform.Translation(endPoint - _basePoint);

            //判断两个区域是否有垂直交集
            var sourceOutput = Graphics.Workspace.Instance.Shapes.OfType<SourceOutputDTO>().First(x => x.Id == copyInput.SourceId);
            // The moved region is tested on a deep clone so the stored region is unchanged if the
            // move is rejected.
            var tempRegion = copyInput.Region.DeepClone();
            tempRegion.Transform(moveTransform);
            // Intersects the moved frame with the source frame at tolerance 1. Only closed overlap
            // curves with area above 1 reject the move, so touching edges or slivers pass.
            var overlaps = Curve.CreateBooleanIntersection(tempRegion, sourceOutput.Region, 1);
            if (overlaps != null)
            {
                if (overlaps.Any(c => c.IsClosed && AreaMassProperties.Compute(c).Area > 1))
                {
                    MessageBox.Show("复制副本框不能与源本框有重合区域");
                    return;
                }
            }

            // The translation is composed with the existing Xform rather than replacing it, so
            // repeated edits accumulate.
            copyInput.Xform = Transform.Multiply(copyInput.Xform, moveTransform);

            if (copyInput.Disciplines == null || copyInput.Disciplines.Count == 0)
            {
                if (copyInput.DisciplineStrs.Any())
                {
                    copyInput.OnDisciplineChanged();
                }
            }

            Graphics.Workspace.Instance.CommitInputAsync((copyInput), "add", "input");
        }

        /// <summary>
        /// Draws the frame region cloned and shifted by the cursor's offset from _basePoint,
        /// leaving the stored region as it is.
        /// </summary>
        private void GetPoint_OnGetPointDynamicDrawOfCopy(object sender, GetPointDrawEventArgs e)
        {
            var copyInput = Input as CopyInputDTO;
            var region = copyInput.Region.DeepClone();

            var moveTransform = Transform.Translation(e.CurrentPoint - _basePoint);
            region.Transform(moveTransform);
            e.Display.DrawCurve(region, Color.Red);
        }

        /// <summary>
        /// Lets the user pick a new mirror axis from scratch: a start point, then an end point with
        /// a live preview of the mirrored source region. Both points take the current floor
        /// elevation.
        /// </summary>
        private void ResetMirror()
        {
            var copyInput = Input as CopyInputDTO;
            var getPoint = new BaseGetPoint();

            _sourceOutput = Graphics.Workspace.Instance.Shapes.OfType<SourceOutputDTO>().First(x => x.Id == copyInput.SourceId);

            getPoint.SetCommandPrompt("请确定镜像轴的基点");
            getPoint.Get();
            if (getPoint.Result() == GetResult.Cancel)
            {
                return;
            }

            _basePoint = getPoint.Point();
            _basePoint.Z = Graphics.Workspace.Instance.CurrentTypicalFloor.Elevation;

            getPoint = new BaseGetPoint();
            getPoint.SetCommandPrompt("请确定镜像轴的终点");
            getPoint.OnGetPointDynamicDraw += GetPoint_OnGetPointDynamicDrawOfMirror;
            getPoint.Get();
            if (getPoint.Result() == GetResult.Cancel)
            {
                return;
            }

            var endPoint = getPoint.Point();
            endPoint.Z = Graphics.Workspace.Instance.CurrentTypicalFloor.Elevation;
            var mirror = GetMirror(_basePoint, endPoint);
            var tempRegion = _sourceOutput.Region.DeepClone();
            tempRegion.Transform(mirror);

            // Mirrored source regions that overlap the original are rejected. The overlap curves
            // are turned into planar breps and any positive area counts.
            var breps = Brep.CreatePlanarBreps(Curve.CreateBooleanIntersection(_sourceOutput.Region, tempRegion, 1), 1);
            if (breps != null)
            {
                if (breps.Any(x => x.GetArea() > 0))
                {
                    MessageBox.Show("镜像副本框不能有区域在源本框区域内");
                    return;
                }
            }

            // The stored Xform becomes the bare mirror; any earlier translation is not kept.
            copyInput.Xform = mirror;
            copyInput.MirrorAxis = new LineCurve(_basePoint, endPoint);
            //范围框变换
            copyInput.Xform = mirror;
            if (copyInput.Disciplines == null || copyInput.Disciplines.Count == 0)
            {
                if (copyInput.DisciplineStrs.Any())
                {
                    copyInput.OnDisciplineChanged();
                }
            }

            Graphics.Workspace.Instance.CommitInputAsync((copyInput), "add", "input");
        }

        /// <summary>
        /// Builds a reflection across the vertical plane through _basePoint that contains the axis,
        /// whose normal is the axis direction turned 90° about Z. For example, A=(0,0,0) and
        /// B=(10,0,0) give direction (-1,0,0), rotated to (0,-1,0), which reflects across the line
        /// y=0. The plane is anchored at _basePoint, not pointA, so callers set _basePoint first.
        /// </summary>
        private Transform GetMirror(Point3d pointA, Point3d pointB)
        {
            var direction = pointA - pointB;
            direction.Unitize();
            direction.Rotate(Math.PI / 2.0, Vector3d.ZAxis);
            return Transform.Mirror(_basePoint, direction);//平面和点的形式
        }

        private void GetPoint_OnGetPointDynamicDrawOfMirror(object sender, GetPointDrawEventArgs e)
        {
            var region = _sourceOutput.Region.DeepClone();
            region.Transform(GetMirror(_basePoint, e.CurrentPoint));
            e.Display.DrawCurve(region, Color.Red);
        }

        private void EditMirror()
        {
            // Yes redefines the axis from two new points, No keeps the axis start and picks only a
            // new end, and Cancel does nothing.
            var confirmResult = MessageBox.Show("是否重新选择基点？", "镜像副本编辑提示", MessageBoxButton.YesNoCancel);
            if (confirmResult == MessageBoxResult.Yes)
            {
                ResetMirror();
            }

            if (confirmResult == MessageBoxResult.No)
            {
                RotateMirror();
            }
        }

        /// <summary>
        /// Keeps the stored axis start as pivot and lets the user pick a new end point, which
        /// swings the mirror axis around that start. Unlike ResetMirror, the picked point's Z is
        /// not flattened.
        /// </summary>
        private void RotateMirror()
        {
            var copyInput = Input as CopyInputDTO;
            _sourceOutput = Graphics.Workspace.Instance.Shapes.OfType<SourceOutputDTO>().First(x => x.Id == copyInput.SourceId);
            _basePoint = copyInput.MirrorAxis.PointAtStart;

            BaseGetPoint getPoint = new();
            getPoint.OnGetPointDynamicDraw += GetPoint_OnGetPointDynamicDraw;
            getPoint.SetCommandPrompt("旋转副本");
            if (getPoint.Get() == Rhino.Input.GetResult.Cancel)
            {
                return;
            }

            var endPoint = getPoint.Point();
            var transform = GetMirror(_basePoint, endPoint);
            var tempRegion = _sourceOutput.Region.DeepClone();
            tempRegion.Transform(transform);

            var breps = Brep.CreatePlanarBreps(Curve.CreateBooleanIntersection(_sourceOutput.Region, tempRegion, 1), 1);
            if (breps != null)
            {
                if (breps.Any(x => x.GetArea() > 0))
                {
                    MessageBox.Show("镜像副本框不能有区域在源本框区域内");
                    return;
                }
            }

            copyInput.Xform = transform;
            copyInput.MirrorAxis = new LineCurve(_basePoint, endPoint);
            //范围框变换
            copyInput.Xform = transform;
            if (copyInput.Disciplines == null || copyInput.Disciplines.Count == 0)
            {
                if (copyInput.DisciplineStrs.Any())
                {
                    copyInput.OnDisciplineChanged();
                }
            }

            Graphics.Workspace.Instance.CommitInputAsync((copyInput), "add", "input");
        }

        /// <summary>
        /// Preview for RotateMirror: mirrors a clone of the source region across the axis from
        /// _basePoint to the cursor.
        /// </summary>
        private void GetPoint_OnGetPointDynamicDraw(object sender, GetPointDrawEventArgs e)
        {
            var region = _sourceOutput.Region.DeepClone();

            var mirror = GetMirror(_basePoint, e.CurrentPoint);

            region.Transform(mirror);
            e.Display.DrawCurve(region, Color.Red);
        }

        /// <summary>
        /// Chooses the editing flow from the frame's mirror flag: mirror frames re-pick their axis,
        /// others are moved by translation.
        /// </summary>
        private void Edit()
        {
            var copyInput = Input as CopyInputDTO;
            if (copyInput.IsMirror)
            {
                EditMirror();
            }
            else
            {
                EditCopy();
            }
        }

        /// <summary>
        /// Not its kind's name: Copy is the host's own command.
        /// </summary>
        public override string EnglishName => "副本框";

        /// <summary>
        /// Every method casts Input to CopyInputDTO, so assigning any other IShapeInput type makes
        /// those casts yield null.
        /// </summary>
        public override IShapeInput Input { get; set; } = new CopyInputDTO();
    }
}
