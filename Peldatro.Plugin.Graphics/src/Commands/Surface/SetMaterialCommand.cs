/*
 * Assigns the material chosen in a MaterialView to the clicked face of the edited Brep and sends
 * the Brep to the workspace. The material is stored as user strings on the Brep, and faces under
 * the cursor are highlighted.
 */
using Peldatro.Geometry.Material;
using Peldatro.Plugin.Graphics.Properties;
using Peldatro.Plugin.UI.ViewModel;
using Newtonsoft.Json;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input.Custom;
using System;
using System.Windows.Forms;

namespace Peldatro.Plugin.Graphics.Commands.Surface
{
    public class SetMaterialCommand : SurfaceCommandBase
    {
        public override string EnglishName => "SetMaterial";
        protected override Cursor Cursor => LoadCursor(Resources.paint);

        /// <summary>
        /// Read at click time, so values changed on this view after construction apply to later
        /// clicks.
        /// </summary>
        public MaterialView MaterialView;

        public SetMaterialCommand(MaterialView materialView) : base(false)
        {
            this.MaterialView = materialView;
        }

        protected override async void OnGetPoint(Point3d point)
        {
            base.OnGetPoint(point);
            if (_componentIndex.ComponentIndexType == ComponentIndexType.BrepFace)
            {
                CladdingMaterial claddingMaterial = new CladdingMaterial()
                {
                    FaceIndex = _componentIndex.Index,
                    MaterialName = MaterialView.MaterialName,
                    MaterialUrl = MaterialView.MaterialFileUrl,
                };
                PeldatroHatchPattern generalHatch = new PeldatroHatchPattern()
                {
                    Content = MaterialView.GeneralHatchContent,
                    Name = MaterialView.GeneralHatchName
                };
                PeldatroHatchPattern detailHatch = new PeldatroHatchPattern()
                {
                    Content = MaterialView.DetailHatchContent,
                    Name = MaterialView.DetailHatchName
                };
                // Four user strings are written per face, keyed by its index. Example: face 3 gets
                // GeneralHatch3 and DetailHatch3 holding hatch JSON, 3 holding the
                // CladdingMaterial JSON and Id3 holding the material id. Setting a key again
                // replaces its value, so repainting a face overwrites its material.
                _brepObject.BrepGeometry.SetUserString($"GeneralHatch{_componentIndex.Index}", JsonConvert.SerializeObject(generalHatch));

                _brepObject.BrepGeometry.SetUserString($"DetailHatch{_componentIndex.Index}", JsonConvert.SerializeObject(detailHatch));
                // The bare index key holds the CladdingMaterial, whose FaceIndex repeats the same
                // index.
                _brepObject.BrepGeometry.SetUserString(_componentIndex.Index.ToString(), JsonConvert.SerializeObject(claddingMaterial));
                _brepObject.BrepGeometry.SetUserString($"Id{_componentIndex.Index}", MaterialView.Id.ToString());
                await Workspace.Instance.UpdateEditCladdingShapeAsync(_brepObject.BrepGeometry);
            }
        }

        protected override void OnMouseMove(GetPointDrawEventArgs e)
        {
            base.OnMouseMove(e);
            if (_componentIndex.ComponentIndexType == ComponentIndexType.BrepFace)
            {
                _brepObject.HighlightSubObject(_componentIndex, true);
            }
        }
    }
}
