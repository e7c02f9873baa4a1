/*
 * Drives an interactive dimensioning session over a sketch in the Rhino sketch view. A subclass
 * fills Controllers; BeginAnnotate then asks each controller for its annotation lines. It draws
 * each line as leader curves and arrowheads on a dedicated locked layer, with a small DynamicInput
 * box centred on the line's midpoint. Rhino selection, mouse and keyboard events choose which
 * annotation is edited, nudge the sketch, or commit a typed integer through the controller and
 * PlaceTo. Every path ends in StopAnnotate, which closes the boxes, deletes the layer's objects
 * and unhooks handlers.
 */
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch.RenderObjects;
using Peldatro.Plugin.UI.UserControls;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input.Custom;
using RhinoWindows;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;

namespace Peldatro.Plugin.Sketch.Controller {
	/// <summary>
	/// Subclasses supply the controllers, the move behaviour, the moved plane and the final
	/// placement; the constructor subscribes to global Rhino and Workspace events, so StopAnnotate
	/// is the matching teardown.
	/// </summary>
	public abstract class AnnotatorBase {
		private Layer _layer;
		/// <summary>
		/// Point3d.Unset means no earlier mouse sample, so MouseMove records the first point
		/// without moving anything.
		/// </summary>
		private Point3d _currentPoint = Point3d.Unset;
		public bool MoveEnabled { get; set; }
		public bool DelSelected { get; private set; } = true;
		/// <summary>
		/// Maps (controller index, annotation index), both zero-based, to the box shown for that
		/// annotation and the world point it is anchored to; the anchor is kept so the box can be
		/// re-centred when the view zooms.
		/// </summary>
		Dictionary<(int c, int a), (DynamicInput d, Point3d p)> _editMap = new Dictionary<(int c, int a), (DynamicInput d, Point3d p)>();
		public SketchBaseInputDto MovedSketch { get; private set; }
		public SketchBaseInputDto SelectedSketch { get; }

		public AnnotatorBase(SketchBaseInputDto selectedSketch)
		{
			MoveEnabled = false;
			SelectedSketch = selectedSketch;
			// Moves act on this copy from GetInputCopy, leaving SelectedSketch as it was passed
			// in.
			MovedSketch = GetInputCopy(SelectedSketch);
			_layer = FindOrCreate();
			// The annotation layer is hidden per viewport in each of these four workspace views
			// that exists, so annotations appear only in the sketch view.
			if (Workspace.Instance.SolidView != null) {
				_layer.SetPerViewportVisible(Workspace.Instance.SolidView.ActiveViewportID, false);
			}
			if (Workspace.Instance.ThirdView != null) {
				_layer.SetPerViewportVisible(Workspace.Instance.ThirdView.ActiveViewportID, false);
			}
			if (Workspace.Instance.ZoneView != null) {
				_layer.SetPerViewportVisible(Workspace.Instance.ZoneView.ActiveViewportID, false);
			}
			if (Workspace.Instance.CladdingEditView != null) {
				_layer.SetPerViewportVisible(Workspace.Instance.CladdingEditView.ActiveViewportID, false);
			}

			RhinoDoc.SelectObjects += RhinoDoc_SelectObjects;
			RhinoDoc.DeselectAllObjects += RhinoDoc_DeselectAllObjects;
			RhinoDoc.DeselectObjects += RhinoDoc_DeselectObjects;
			Workspace.Instance.RightMouseDown += Instance_RightMouseDown;
			RhinoApp.KeyboardEvent += RhinoApp_KeyboardEvent;
			Workspace.Instance.OnZooming += Instance_OnZooming;
			Workspace.Instance.OnDeletingShapes += Instance_OnDeletingShapes;

			// Any of these events can end the session; StopAnnotate guards itself so repeated
			// triggers are harmless.
			SketchBaseObject.OnStopAnnotator += SketchBaseObject_StopAnnotator;
		}

		/// <summary>
		/// Returns the layer named "Controller.Annotation", creating it light grey and hidden in
		/// every view whose active viewport name differs from the sketch view's; Layers.Add returns
		/// the new index, which is used to fetch the document's layer.
		/// </summary>
		private Layer FindOrCreate()
		{
			var layer = Workspace.Instance.RhinoDoc.Layers.FirstOrDefault(x => x.Name == "Controller.Annotation");
			if (layer == null) {
				layer = new Layer { Color = Color.LightGray };
				layer.Name = "Controller.Annotation";
				Workspace.Instance.RhinoDoc.Views.ForEach(v => {
					if (v.ActiveViewport.Name != Workspace.Instance.SketchView.ActiveViewport.Name) {
						layer.SetPerViewportVisible(v.ActiveViewportID, false);
					}
				});
				layer = Workspace.Instance.RhinoDoc.Layers[Workspace.Instance.RhinoDoc.Layers.Add(layer)];
			}
			return layer;
		}

		private void SketchBaseObject_StopAnnotator()
		{
			StopAnnotate();
		}

		private void Instance_OnDeletingShapes(IShapeInput[] obj)
		{
			StopAnnotate();
		}

		/// <summary>
		/// Box positions are screen coordinates, so after a zoom each box is re-centred on its
		/// stored world anchor.
		/// </summary>
		private void Instance_OnZooming()
		{
			_editMap.ForEach(x => {
				UpdateEditLocation(x.Value.d, x.Value.p);
			});
		}

		private void UpdateEditLocation(DynamicInput dynamicInput, Point3d original)
		{
			var screenPoint = Workspace.Instance.GetSketchViewScreenPoint(original);
			dynamicInput.Left = screenPoint.X - dynamicInput.ActualWidth / 2;
			dynamicInput.Top = screenPoint.Y - dynamicInput.ActualHeight / 2;
		}

		private void RhinoDoc_DeselectObjects(object? sender, RhinoObjectSelectionEventArgs e)
		{
			StopAnnotate();
		}

		private void RhinoDoc_DeselectAllObjects(object? sender, RhinoDeselectAllObjectsEventArgs e)
		{
			StopAnnotate();
		}

		private void Instance_RightMouseDown(System.Drawing.Point obj)
		{
			StopAnnotate();
		}

		/// <summary>
		/// Reacts only when exactly one object on the annotation layer is selected and its name
		/// parses as an integer, the cIdx * 1000 + aIdx code written by DrawAnnotation.
		/// </summary>
		private void RhinoDoc_SelectObjects(object? sender, RhinoObjectSelectionEventArgs e)
		{
			if (e.RhinoObjects != null && e.RhinoObjects.Length == 1 &&
				_layer != null && e.RhinoObjects[0].Attributes.LayerIndex == _layer.Index &&
				int.TryParse(e.RhinoObjects[0].Name, out var number)) {
				ShowEdit(number);
			}
		}

		/// <summary>
		/// AddControllers must run first, because ShowAnnotate builds lines from whatever
		/// Controllers holds.
		/// </summary>
		public void BeginAnnotate()
		{
			AddControllers();
			ShowAnnotate();
		}

		protected abstract void AddControllers();


		/// <summary>
		/// Set on the first StopAnnotate call so later calls from other event handlers return at
		/// once.
		/// </summary>
		private volatile bool _stoped = false;
		public void StopAnnotate()
		{
			if (_stoped) {
				return;
			}
			_stoped = true;
			_edit?.Hide();
			_edit = null;

			// Each box is closed through the WPF dispatcher with Invoke, so the close completes
			// before the entry is removed.
			while (_editMap.Any()) {
				var item = _editMap.First();
				Application.Current.Dispatcher.Invoke(() => {
					item.Value.d.Close();
				});
				_editMap.Remove(item.Key);
			}
			_editMap.Clear();

			Controllers.ForEach(controller => {
				controller.AnnotateLines.Clear();
				controller.CancelAnnotation();
			});

			// Unlocks the layer that DrawAnnotation locked, then deletes every document object on
			// it.
			if (_layer != null && RhinoDoc.ActiveDoc != null) {
				_layer.IsLocked = false;
				var objs = RhinoDoc.ActiveDoc.Objects
					!.Where(o => o.Attributes != null && o.Attributes.LayerIndex == _layer.Index)
					.ToArray();
				RhinoDoc.ActiveDoc.Objects.RemoveRange(objs);
			}

			RhinoApp.KeyboardEvent -= RhinoApp_KeyboardEvent;
			RhinoDoc.DeselectObjects -= RhinoDoc_DeselectObjects;
			RhinoDoc.DeselectAllObjects -= RhinoDoc_DeselectAllObjects;
			Workspace.Instance.OnDeletingShapes -= Instance_OnDeletingShapes;
		}
		protected List<GeometryBase> PreviewGeometries { get; } = new List<GeometryBase>();

		public List<ControllerBase> Controllers { get; } = new List<ControllerBase>();

		/// <summary>
		/// Asks the current controller for its next editable annotation; if it has none, the index
		/// moves on, wrapping past the end to 0, and that controller is asked once. With 3
		/// controllers and index 2 exhausted, controller 0 is tried next; false means neither had
		/// one.
		/// </summary>
		protected bool GetNextEditIndex(out int idx)
		{
			idx = -1;
			if (_currentControllerIndex >= Controllers.Count) {
				return false;
			}
			var controller = Controllers[_currentControllerIndex];
			if (controller.GetNextAnnotationEditIndex(out idx)) {
				controller.IsEditing = true;
				RhinoApp.ReleaseMouseCapture();
				return true;
			}
			_currentControllerIndex++;
			if (_currentControllerIndex >= Controllers.Count) {
				_currentControllerIndex = 0;
			}
			controller.IsEditing = false;
			controller = Controllers[_currentControllerIndex];
			if (controller.GetNextAnnotationEditIndex(out idx)) {
				controller.IsEditing = true;
				RhinoApp.ReleaseMouseCapture();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Implemented by subclasses to apply the committed value; the key 13 handler calls it
		/// right before StopAnnotate.
		/// </summary>
		protected abstract Task PlaceTo();

		private DynamicInput? _edit;

		private void StartMove()
		{
			MoveEnabled = true;
		}

		private void StopMove()
		{
			MoveEnabled = false;
		}

		/// <summary>
		/// Adds document objects for each annotation line: two leaders from points 200 units either
		/// side of the midpoint (through MoveBy) to the line ends, and two short rotated segments
		/// at each end forming arrowheads. All share the name cIdx * 1000 + aIdx with one-based
		/// counters, so the second line of the first controller is named "1002".
		/// </summary>
		protected void DrawAnnotation()
		{
			var plane = GetMovedSketchPlane();
			_layer = Workspace.Instance.RhinoDoc.Layers.FirstOrDefault(l => l.Name == "Controller.Annotation")!;
			// Locking keeps the drawn annotation objects from being edited.
			_layer.IsLocked = true;
			int cIdx = 1, aIdx = 1;
			Controllers?.ForEach(controller => {
				aIdx = 1;
				controller.AnnotateLines?.ForEach(line => {
					var lineCurve = new LineCurve(line);
					var midPoint = line.GetMidPoint();
					// The midpoint is flattened to Z = 0 before the leader points and the box
					// anchor are taken from it.
					midPoint.Z = 0;
					var pFrom = midPoint.MoveBy(lineCurve, -200);
					var pTo = midPoint.MoveBy(lineCurve, 200);
					Workspace.Instance.RhinoDoc.Objects.Add(new LineCurve(pFrom, line.From), new Rhino.DocObjects.ObjectAttributes() {
						PlotColor = Color.LightGray,
						DisplayOrder = 999,
						LayerIndex = _layer.Index,
						Name = (cIdx * 1000 + aIdx).ToString()
					});
					Workspace.Instance.RhinoDoc.Objects.Add(new LineCurve(pTo, line.To), new Rhino.DocObjects.ObjectAttributes() {
						PlotColor = Color.LightGray,
						DisplayOrder = 999,
						LayerIndex = _layer.Index,
						Name = (cIdx * 1000 + aIdx).ToString()
					});

					// Arrowhead segments start 100 units in from each end and are rotated in
					// opposite directions about the Z axis at that end.
					pFrom = line.From.MoveBy(lineCurve, 100);
					var curve1 = new LineCurve(pFrom, line.From);
					var curve2 = new LineCurve(pFrom, line.From);
					curve1.Rotate(0.37699111843077515, Vector3d.ZAxis, line.From);
					curve2.Rotate(-0.37699111843077515, Vector3d.ZAxis, line.From);
					Workspace.Instance.RhinoDoc.Objects.Add(curve1, new Rhino.DocObjects.ObjectAttributes() {
						PlotColor = Color.LightGray,
						DisplayOrder = 999,
						LayerIndex = _layer.Index,
						Name = (cIdx * 1000 + aIdx).ToString()
					});
					Workspace.Instance.RhinoDoc.Objects.Add(curve2, new Rhino.DocObjects.ObjectAttributes() {
						PlotColor = Color.LightGray,
						DisplayOrder = 999,
						LayerIndex = _layer.Index,
						Name = (cIdx * 1000 + aIdx).ToString()
					});


					pTo = line.To.MoveBy(lineCurve, -100);
					curve1 = new LineCurve(pTo, line.To);
					curve2 = new LineCurve(pTo, line.To);
					curve1.Rotate(0.37699111843077515, Vector3d.ZAxis, line.To);
					curve2.Rotate(-0.37699111843077515, Vector3d.ZAxis, line.To);
					Workspace.Instance.RhinoDoc.Objects.Add(curve1, new Rhino.DocObjects.ObjectAttributes() {
						PlotColor = Color.LightGray,
						DisplayOrder = 999,
						LayerIndex = _layer.Index,
						Name = (cIdx * 1000 + aIdx).ToString()
					});
					Workspace.Instance.RhinoDoc.Objects.Add(curve2, new Rhino.DocObjects.ObjectAttributes() {
						PlotColor = Color.LightGray,
						DisplayOrder = 999,
						LayerIndex = _layer.Index,
						Name = (cIdx * 1000 + aIdx).ToString()
					});

					// The box receives zero-based indices, matching the _editMap keys, while the
					// object names keep the one-based counters.
					DrawEdit(midPoint, Math.Round(line.Length).ToString(), aIdx - 1, cIdx - 1, controller.IsEditable(aIdx - 1));

					aIdx++;
				});
				cIdx++;
			});
		}

		/// <summary>
		/// Shows a non-activating DynamicInput owned by the Rhino main window; it is shown before
		/// positioning so ActualWidth and ActualHeight hold measured sizes for centring on the
		/// anchor's screen point.
		/// </summary>
		private void DrawEdit(Point3d originalPoint, string text, int aIndex, int cIndex, bool isEditable)
		{
			var dynamicInput = new DynamicInput();
			var window = new WindowInteropHelper(dynamicInput);
			window.Owner = RhinoWinApp.MainWindow.Handle;
			var point = Workspace.Instance.GetSketchViewScreenPoint(originalPoint);
			dynamicInput.SetText(text);
			dynamicInput.Enable(false);
			dynamicInput.ShowActivated = false;
			dynamicInput.Show();

			dynamicInput.Left = point.X - dynamicInput.ActualWidth / 2;
			dynamicInput.Top = point.Y - dynamicInput.ActualHeight / 2;

			dynamicInput.AIndex = aIndex;
			dynamicInput.CIndex = cIndex;
			dynamicInput.IsEditable = isEditable;
			dynamicInput.OnSelected += DynamicInput_OnSelected;
			_editMap.Add((cIndex, aIndex), (dynamicInput, originalPoint));
		}

		/// <summary>
		/// Deselects every other box, so GetCurrentIndex sees only the newly selected one, and
		/// marks that box's controller as editing.
		/// </summary>
		private void DynamicInput_OnSelected(int cIndex, int aIndex)
		{
			foreach (var key in _editMap.Keys) {
				if (key.c != cIndex || key.a != aIndex) {
					_editMap[key].d.DeSelect();
				}
			}
			Controllers[cIndex].IsEditing = true;
		}

		private System.Windows.Shapes.Line GetWpfLine(Line line)
		{
			var result = new System.Windows.Shapes.Line();
			var point1 = Workspace.Instance.GetSketchViewScreenPoint(line.From);
			var point2 = Workspace.Instance.GetSketchViewScreenPoint(line.To);
			result.X1 = point1.X;
			result.Y1 = point1.Y;
			result.X2 = point2.X;
			result.Y2 = point2.Y;
			return result;
		}

		/// <summary>
		/// Per-frame version of the annotation: arrows from the offset points to the line ends and
		/// the rounded length as 3D text, height 100, on a plane through the midpoint with the
		/// moved sketch plane's normal.
		/// </summary>
		protected virtual void DrawAnnotation(Rhino.Display.DisplayPipeline display)
		{
			var plane = GetMovedSketchPlane();
			Controllers?.ForEach(controller => {
				controller.AnnotateLines?.ForEach(line => {
					var lineCurve = new LineCurve(line);
					var midPoint = line.GetMidPoint();
					midPoint.Z = 0;
					var pFrom = midPoint.MoveBy(lineCurve, -200);
					var pTo = midPoint.MoveBy(lineCurve, 200);
					display.DrawArrow(new Line(pFrom, line.From), Color.LightGray);
					display.DrawArrow(new Line(pTo, line.To), Color.LightGray);
					display.Draw3dText(Math.Round(line.Length).ToString(), Color.LightGray, new Plane(midPoint, plane.Normal),
							100, null, false, false
							, Rhino.DocObjects.TextHorizontalAlignment.Center, Rhino.DocObjects.TextVerticalAlignment.Middle);
				});
			});
		}

		protected abstract void SketchOnMove(Vector3d vector);

		protected abstract Plane GetMovedSketchPlane();

		/// <summary>
		/// Default copy is DeepClone; subclasses can override how the working copy is made.
		/// </summary>
		protected virtual SketchBaseInputDto GetInputCopy(SketchBaseInputDto sketch)
		{
			return sketch.DeepClone();
		}

		/// <summary>
		/// Rebuilds every controller's lines from scratch before drawing, so lines are never
		/// duplicated.
		/// </summary>
		private void ShowAnnotate()
		{
			PreviewGeometries.Clear();
			Controllers?.ForEach(controller => {
				controller.AnnotateLines.Clear();
				controller.AddAnnotationLines();
			});
			DrawAnnotation();
		}

		/// <summary>
		/// Moves the sketch by the difference from the previous sample: from (0,0,0) to (10,5,0)
		/// calls SketchOnMove with (10,5,0), then the controllers rebuild their lines.
		/// </summary>
		private void MouseMove(Point3d point)
		{
			if (MoveEnabled) {
				if (_currentPoint != Point3d.Unset) {
					PreviewGeometries.Clear();
					SketchOnMove(point - _currentPoint);
					Controllers?.ForEach(controller => {
						controller.AnnotateLines.Clear();
						controller.AddAnnotationLines();
					});
				}
				_currentPoint = point;
			}
		}

		private long _ctrlLastClicked;
		private long _lastKeyDown;

		/// <summary>
		/// Returns the first selected box in _editMap with its annotation index; false and index -1
		/// when none is selected.
		/// </summary>
		private bool GetCurrentIndex(out DynamicInput dynamicInput, out int index)
		{
			foreach (var p in _editMap) {
				if (p.Value.d.Selected) {
					index = p.Key.a;
					dynamicInput = p.Value.d;
					return true;
				}
			}

			dynamicInput = null;
			index = -1;
			return false;
		}

		private void RhinoApp_KeyboardEvent(int key)
		{
			// Key 13 commits: the selected box's text must parse as an integer, and its controller
			// must be editing; otherwise nothing happens or the text is logged as an error.
			if (key == 13) {
				var hasIndex = GetCurrentIndex(out var dynamicInput, out var aIndex);
				var controller = hasIndex ? Controllers[dynamicInput.CIndex] : null;
				if (controller != null && controller.IsEditing) {

					if (int.TryParse(dynamicInput.Text, out var number)) {
						controller.SetCurrentAnnotationEditIndex(aIndex);
						controller.OnFinishInput(number);
						controller.IsEditing = false;
						PlaceTo();
						StopAnnotate();
					}
					else {
						Log.Error("文本输入错误：" + dynamicInput.Text);
					}
				}
			}
			else if (key == 77) {
				// DateTime ticks are 100 ns, so 3000000 means key 77 acts only within 0.3 s of the
				// last key 17 press; it stops box editing and enables moving.
				if (DateTime.Now.Ticks - _ctrlLastClicked < 3000000) {
					if (MoveEnabled) {
						return;
					}
					//禁用编辑框控制
					var controller = Controllers.FirstOrDefault(c => c.IsEditing);
					if (controller != null) {
						controller.IsEditing = false;
					}
					MoveEnabled = true;
				}
			}
			else if (key == 68 && DateTime.Now.Ticks - _ctrlLastClicked < 100000000 || key == 8) {
				if (DateTime.Now.Ticks - _lastKeyDown > 1200000) {
					if (_edit != null) {
						if (_edit.Text.Length > 1) {
							_edit.SetText(_edit.Text.Substring(0, _edit.Text.Length - 1));
						}
						else {
							_edit.SetText("");
						}
					}

					_lastKeyDown = DateTime.Now.Ticks;
				}
			}
			else if (key == 17) {
				//记录双击ctrl键的第一次点击更新编辑框索引
				_ctrlLastClicked = DateTime.Now.Ticks;
			}
			else if (key == 9)
			{
				// Key 9 cycles to the next editable box, throttled to once per 0.15 s.
				if (DateTime.Now.Ticks - _lastKeyDown > 1500000)
				{
					SelectEdit();
					_lastKeyDown = DateTime.Now.Ticks;
				}
			}
			else if (key == 46 || key == 27) {
				StopAnnotate();
			}
		}

		private void SelectEdit()
		{
			if (GetNextEditIndex(out var aIndex))
			{
				_editMap[ValueTuple.Create(_currentControllerIndex, aIndex)].d.Select();
				_editMap[ValueTuple.Create(_currentControllerIndex, aIndex)].d.Select();
			}
		}

		/// <summary>
		/// Reuses a single _edit box, filled with the rounded length of the controller's next
		/// editable line and centred on its midpoint after Show so its size is known.
		/// </summary>
		private void ShowEdit()
		{
			if (GetNextEditIndex(out var index)) {
				var controller = Controllers[_currentControllerIndex];
				var line = controller.AnnotateLines[index];
				if (_edit == null) {
					_edit = new DynamicInput();
				}
				_edit.SetText(((int)Math.Round(line.Length)).ToString());
				var point = Workspace.Instance.GetSketchViewScreenPoint(line.GetMidPoint());
				_edit.Show();

				_edit.TextFocus();

				_edit.Top = point.Y - _edit.ActualHeight / 2;
				_edit.Left = point.X - _edit.ActualWidth / 2;
			}
		}

		private int _currentControllerIndex = 0;

		/// <summary>
		/// Decodes an annotation object name: 2003 gives controller 2003 / 1000 - 1 = 1 and 2003 %
		/// 1000 = 3; codes up to 1000, or beyond the controller or line counts, are ignored. The
		/// controller's edit index is set to 3 - 2 = 1 before ShowEdit asks for the next one.
		/// </summary>
		private void ShowEdit(int annId)
		{
			if (annId <= 1000) {
				return;
			}
			if (Controllers.Count < annId / 1000) {
				return;
			}
			if (_currentControllerIndex >= 0 && _currentControllerIndex < Controllers.Count) {
				Controllers[_currentControllerIndex].IsEditing = false;
			}
			var controller = Controllers[annId / 1000 - 1];
			if (controller == null || controller.AnnotateLines.Count < annId % 1000) {
				return;
			}
			controller.IsEditing = true;
			_currentControllerIndex = annId / 1000 - 1;
			controller.SetCurrentAnnotationEditIndex(annId % 1000 - 2);
			ShowEdit();
		}

		/// <summary>
		/// When moving, hides the edit box and feeds the cursor to MouseMove; otherwise it keeps
		/// focus in the box. Previews draw hatches and breps in red, text entities in light grey,
		/// and other geometry as curves, then the annotation on top.
		/// </summary>
		private void BaseGetPoint_OnGetPointDynamicDraw(object? sender, GetPointDrawEventArgs e)
		{
			if (e.Display == null) {
				return;
			}
			if (MoveEnabled) {
				_edit?.Hide();
				MouseMove(e.CurrentPoint);
			}
			else {
				_edit?.TextFocus();
			}
			foreach (var geo in PreviewGeometries) {
				if (geo != null) {
					if (geo is Hatch hatch) {
						e.Display.DrawHatch(hatch, Color.Red, Color.Red);
					}
					else if (geo is TextEntity textEntity) {
						e.Display.Draw3dText(textEntity.PlainText, Color.LightGray, textEntity.Plane, 100, null, false, false
							, Rhino.DocObjects.TextHorizontalAlignment.Center, Rhino.DocObjects.TextVerticalAlignment.Middle);
					}
					else if (geo is Brep brep) {
						e.Display.DrawBrepWires(brep, Color.Red);
					}
					else {
						e.Display.DrawCurve(geo as Curve, Color.Red);
					}
				}
			}
			DrawAnnotation(e.Display);
		}
	}
}
