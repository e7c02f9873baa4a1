// Stand-in for RhinoCommon's render content (Rhino.Render: RenderMaterial, RenderContent and the
// document's render material table), which Rhino3dm does not hold (see README.md, "Stand-ins").
// A material file is read for its name only; there is no renderer.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Rhino.DocObjects;

namespace Rhino.Render
{
    public abstract class RenderContent
    {
        public string Name { get; set; }

        public string FileName { get; private set; }

        /// <summary>
        /// A render material named after the file.
        /// </summary>
        public static RenderContent LoadFromFile(string filename)
        {
            return File.Exists(filename) ? new RenderMaterial { Name = Path.GetFileNameWithoutExtension(filename), FileName = filename } : null;
        }
    }

    public class RenderMaterial : RenderContent
    {
        public Material SimulatedMaterial() => new Material { Name = Name };
    }

    public class RenderMaterialTable : IEnumerable<RenderMaterial>
    {
        private readonly List<RenderMaterial> _materials = new List<RenderMaterial>();

        public bool Add(RenderMaterial material)
        {
            if (material == null || _materials.Contains(material))
            {
                return false;
            }

            _materials.Add(material);
            return true;
        }

        public bool Remove(RenderMaterial material) => _materials.Remove(material);

        public IEnumerator<RenderMaterial> GetEnumerator() => _materials.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
