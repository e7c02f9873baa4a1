// Stand-in for the RhinoCommon members of Rhino3dm's document data classes that Rhino3dm lacks
// (see README.md, "Stand-ins"): a layer's children in the active document, line patterns, hatch
// patterns read from a .pat file, material channels and an object's render material.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Rhino.Geometry;
using Rhino.Render;

namespace Rhino.DocObjects
{
    public static class DocObjectStandIn
    {
        private static readonly ConditionalWeakTable<Material, List<Guid>> _channels = new ConditionalWeakTable<Material, List<Guid>>();
        private static readonly ConditionalWeakTable<ObjectAttributes, RenderMaterial> _renderMaterials = new ConditionalWeakTable<ObjectAttributes, RenderMaterial>();

        extension(Layer layer)
        {
            /// <summary>
            /// The layers right under this one in the active document, or null when it has none.
            /// </summary>
            public Layer[] GetChildren()
            {
                var children = RhinoDoc.ActiveDoc.Layers.Children(layer);
                return children.Length == 0 ? null : children;
            }

            /// <summary>
            /// The full path of the layer's parent in the active document ("::" between the
            /// names), or an empty string for a top layer.
            /// </summary>
            public static string GetParentName(Layer child)
            {
                var layers = RhinoDoc.ActiveDoc.Layers;
                var parent = layers.FirstOrDefault(l => l.Id == child.ParentLayerId && child.ParentLayerId != Guid.Empty);
                return parent == null ? string.Empty : layers.PathOf(parent);
            }
        }

        extension(Linetype)
        {
            /// <summary>
            /// A linetype from lengths separated by commas: a positive length is a dash, a negative
            /// one a gap.
            /// </summary>
            public static Linetype CreateFromPatternString(string patternString, bool millimeters)
            {
                var linetype = new Linetype();
                foreach (var part in patternString.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var length = double.Parse(part.Trim(), CultureInfo.InvariantCulture);
                    linetype.AppendSegment(Math.Abs(length), length >= 0);
                }

                return linetype;
            }
        }

        extension(HatchPattern)
        {
            /// <summary>
            /// The patterns of a .pat file: "*NAME, description" opens a pattern, and each line
            /// after it is "angle, x, y, dx, dy[, dash...]".
            /// </summary>
            public static HatchPattern[] ReadFromFile(string filename, bool quiet)
            {
                if (!File.Exists(filename))
                {
                    return Array.Empty<HatchPattern>();
                }

                var patterns = new List<HatchPattern>();
                HatchPattern current = null;
                foreach (var raw in File.ReadAllLines(filename))
                {
                    var line = raw.Split(';')[0].Trim();
                    if (line.Length == 0)
                    {
                        continue;
                    }

                    if (line.StartsWith("*"))
                    {
                        var header = line.Substring(1).Split(new[] { ',' }, 2);
                        current = new HatchPattern { Name = header[0].Trim(), FillType = HatchPatternFillType.Lines };
                        if (header.Length > 1)
                        {
                            current.Description = header[1].Trim();
                        }

                        patterns.Add(current);
                        continue;
                    }

                    var values = line.Split(',').Select(v => double.Parse(v.Trim(), CultureInfo.InvariantCulture)).ToArray();
                    if (current == null || values.Length < 5)
                    {
                        continue;
                    }

                    var hatchLine = new HatchLine
                    {
                        Angle = values[0] * Math.PI / 180,
                        BasePoint = new Point2d(values[1], values[2]),
                        Offset = new Vector2d(values[3], values[4])
                    };
                    hatchLine.SetDashes(values.Skip(5));
                    current.AddHatchLine(hatchLine);
                }

                return patterns.ToArray();
            }
        }

        extension(Material material)
        {
            /// <summary>
            /// The channel of a material id on this material, added when asked for; -1 when absent.
            /// </summary>
            public int MaterialChannelIndexFromId(Guid materialId, bool addIdIfNotPresent)
            {
                var channels = _channels.GetOrCreateValue(material);
                var index = channels.IndexOf(materialId);
                if (index < 0 && addIdIfNotPresent)
                {
                    channels.Add(materialId);
                    index = channels.Count - 1;
                }

                return index < 0 ? -1 : index + 1;
            }
        }

        extension(ObjectAttributes attributes)
        {
            public RenderMaterial RenderMaterial
            {
                get => _renderMaterials.TryGetValue(attributes, out var material) ? material : null;
                set
                {
                    _renderMaterials.Remove(attributes);
                    if (value != null)
                    {
                        _renderMaterials.Add(attributes, value);
                    }
                }
            }
        }
    }
}
