/*
 * Reads a 3dm file from bytes and serves its curves and text, filtered by layer name, through the
 * resolver base. The base constructor calls ReadFile, so _file is loaded before this constructor's
 * body runs. Dispose releases it, and after that both getters return empty lists.
 */
using Rhino.FileIO;
using Rhino.Geometry;
using System.Collections.Generic;

namespace Peldatro.Geometry
{
    public class File3dmDrawingElementResolver : FileDrawingElementResolver
    {
        File3dm _file;
        public File3dmDrawingElementResolver(byte[] fileContents) : base(fileContents)
        {
        }

        public override void ReadFile()
        {
            this._file = File3dm.FromByteArray(this.FileBytes);
        }

        public override List<Curve> GetCurves(string key)
        {
            List<Curve> list = new List<Curve>();
            // FindByLayer looks objects up by layer name. A missing file or no match leaves array
            // null, which yields an empty list.
            File3dmObject[] array = _file?.Objects?.FindByLayer(key);
            if (array != null)
            {
                foreach (File3dmObject file3dmObject in array)
                {
                    // Objects on the layer that are not curves, such as text, are skipped.
                    Curve curve = file3dmObject.Geometry as Curve;
                    if (curve != null)
                    {
                        list.Add(curve);
                    }
                }
            }
            return list;
        }

        public override List<TextElement> GetTextElements(string key)
        {
            List<TextElement> list = new List<TextElement>();
            File3dmObject[] array = _file?.Objects?.FindByLayer(key);
            if (array != null)
            {
                foreach (File3dmObject file3dmObject in array)
                {
                    TextEntity textEntity = file3dmObject.Geometry as TextEntity;
                    if (textEntity != null)
                    {
                        // Only the plane, plain text, height and the two alignments are copied
                        // into the TextElement; other formatting is dropped.
                        list.Add(new TextElement
                        {
                            Plane = textEntity.Plane,
                            Text = textEntity.PlainText,
                            TextHeight = textEntity.TextHeight,
                            TextHorizontalAlignment = textEntity.TextHorizontalAlignment,
                            TextVerticalAlignment = textEntity.TextVerticalAlignment
                        });
                    }
                }
            }
            return list;
        }

        public override void Dispose()
        {
            _file?.Dispose();
            this._file = null;
        }
    }
}
