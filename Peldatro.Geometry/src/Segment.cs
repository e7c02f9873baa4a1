using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Peldatro.Geometry
{
    /// <summary>
    /// Drawing element with its layer path, colour, line style, plot weight and material; Geometry,
    /// PeldatroText and PeldatroHatch are each optional.
    /// </summary>
    [Serializable]
    public class Segment
    {
        /// <summary>
        /// Identifies the segment across versions of its shape's output.
        /// </summary>
        public long Id { get; set; }

        public Rhino.Geometry.GeometryBase Geometry { get; set; }
        public PeldatroText PeldatroText { get; set; }

        public IEnumerable<string> Layers { get; set; }
        
        public Color Color { get; set; }
        
        public double PlotWeight { get; set; }
        
        public bool IsBackgroundColor { get; set; }

        public int DisplayOrder { get; set; }
        
        public HatchPattern HatchPattern { get; set; }
        
        public Linetype Linetype { get; set; }
        
        public Color PlotColor { get; set; }

        public string MaterialFileUrl { get; set; }

        public string HatchPatternUrl { get; set; }

        public string MaterialName { get; set; }

        public bool CreateGroup { get; set; } = true;
        
        public int Scale { get; set; } = 100;
        
        public string[] ViewPortTypeNames { get; set; }
        
        public byte[] MaterialContent { get; set; }

        public PeldatroHatch PeldatroHatch { get; set; }

        /// <summary>
        /// Transforms every part that is set, in place; always returns true.
        /// </summary>
        public bool Transform(Transform transform)
        {
            if (Geometry != null)
                Geometry.Transform(transform);
            if (PeldatroHatch != null)
                PeldatroHatch.Curves.ForEach(c =>c.Transform(transform));
            if (PeldatroText != null)
            {
                // Plane is a struct, so the moved copy must be assigned back or the text would not
                // move.
                var plane = PeldatroText.Plane;
                plane.Transform(transform);
                PeldatroText.Plane = plane;
            }
            return true;
        }

        /// <summary>
        /// Keeps only the last layer name and puts the given parents before it; with empty Layers
        /// the leaf becomes null.
        /// </summary>
        public void ResetParentLayers(string[] parentLayers)
        {
            var layer = Layers.LastOrDefault();
            Layers = parentLayers.Append(layer);
        }
        
        
        /// <summary>
        /// Shallow copy: geometry, text, layer sequence and byte arrays are shared with the source,
        /// so transforming the clone also moves this one. PeldatroHatch is not copied.
        /// </summary>
        public Segment Clone()
        {
            return new Segment()
            {
                Geometry = Geometry,
                Layers = Layers,
                Color = Color,
                PlotWeight = PlotWeight,
                HatchPattern = HatchPattern,
                MaterialFileUrl = MaterialFileUrl,
                HatchPatternUrl = HatchPatternUrl,
                MaterialName = MaterialName,
                ViewPortTypeNames = ViewPortTypeNames,
                Scale = Scale,
                CreateGroup = CreateGroup,
                IsBackgroundColor = IsBackgroundColor,
                DisplayOrder = DisplayOrder,
                Linetype = Linetype,
                PeldatroText = PeldatroText,
                PlotColor = PlotColor,
                MaterialContent = MaterialContent
            };
        }
    }
}
