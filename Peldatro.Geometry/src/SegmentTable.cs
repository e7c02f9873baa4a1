/*
 * Collects drawing segments in insertion order and exposes them for enumeration and bounding-box
 * queries. Most Add overloads build one Segment from geometry, text or a hatch plus either a
 * SegmentStyle or explicit layer and colour values. Each passes its leaf layer name through
 * BuildLayers, which puts a parent path in front of it. That parent path comes from a constructor
 * or from an argument, so a table built without one can only take ready-made segments. The batch
 * overloads loop over the matching single-item overload, giving each item its own Segment with the
 * same style values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Linq;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Peldatro.Geometry
{
    /// <summary>
    /// Ordered list of segments plus an optional parent layer path used to build each new segment's
    /// full layer path.
    /// </summary>
    [Serializable]
    public class SegmentTable : IEnumerable<Segment>
    {
        /// <summary>
        /// Kept in insertion order. The Union-based adds replace this list with a new one, while
        /// the single adds append to it; an Add during enumeration makes the List enumerator throw.
        /// </summary>
        private List<Segment> _segments = new List<Segment>();

        /// <summary>
        /// Kept by reference, not copied. Enumerable.Append is deferred, so later changes to the
        /// elements of the passed array show up in every segment's Layers.
        /// </summary>
        private IEnumerable<string> _parentLayers;

        public SegmentTable()
        {
        }

        /// <summary>
        /// The segments are copied into a new list, so later changes to the source collection do
        /// not reach the table. The parent array itself is not copied.
        /// </summary>
        public SegmentTable(IEnumerable<Segment> segments, string[] parentLayers)
        {
            _segments = segments.ToList();
            _parentLayers = parentLayers;
        }

        /// <summary>
        /// Starts empty with a parent path, which is what the building overloads need before
        /// BuildLayers can succeed.
        /// </summary>
        public SegmentTable(IEnumerable<string> parentLayers)
        {
            _parentLayers = parentLayers;
        }


        /// <summary>
        /// Yields the live list in the order segments were added.
        /// </summary>
        public IEnumerator<Segment> GetEnumerator()
        {
            return _segments.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _segments.GetEnumerator();
        }

        

        /// <summary>
        /// No parent path is stored, so every overload that calls BuildLayers without an explicit
        /// parentLayers argument throws on a table built this way.
        /// </summary>
        public SegmentTable(IEnumerable<Segment> segments)
        {
            _segments = segments.ToList();
        }

        /// <summary>
        /// All three bounding-box overloads hand the segment list to GetBoundingBox and differ only
        /// in the plane used and whether an oriented Box is also returned.
        /// </summary>
        public BoundingBox GetBoundingBox()
        {
            return _segments.GetBoundingBox();
        }

        public BoundingBox GetBoundingBox(Plane plane)
        {
            return _segments.GetBoundingBox(plane);
        }

       

        public BoundingBox GetBoundingBox(Plane plane,out Box box)
        {
            return _segments.GetBoundingBox(plane,out box);
        }

        /// <summary>
        /// Parent path priority: the argument first, then the table's own; with neither set this
        /// throws, so tables built without parent layers can only take ready-made segments.
        /// </summary>
        protected IEnumerable<string> BuildLayers(string leafLayer, IEnumerable<string> parentLayers = null)
        {
            // Example: parentLayers ["A","B"] with leaf "Walls" gives A, B, Walls. A non-null but
            // empty argument still wins over the table's own path and yields only the leaf.
            if (parentLayers != null)
                return parentLayers.Append(leafLayer);
            if(_parentLayers != null) 
                return _parentLayers.Append(leafLayer);
            // Message reads "no parent layer information given".
            throw new Exception("没有指定父级图层信息");
        }

        /// <summary>
        /// Stored as-is with no layer rebuild, so this works on a table without parent layers.
        /// Unlike AddSegments, it does not check for duplicates.
        /// </summary>
        public void AddSegment(Segment segment)
        {
            _segments.Add(segment);
        }

        /// <summary>
        /// Colour and plot colour are fixed to black, and PlotWeight stays 0.
        /// </summary>
        public void AddSegment(GeometryBase geometry, string layerName, Linetype lineType)
        {
            _segments.Add(new Segment()
            {
                Geometry = geometry,
                Linetype = lineType,
                Layers = BuildLayers(layerName),
                Color = Color.Black,
                PlotColor = Color.Black,
            });
        }

        /// <summary>
        /// Each geometry gets its own Segment, and all of them share the same Linetype instance.
        /// </summary>
        public void AddSegments(IEnumerable<GeometryBase> geometries, string layerName, Linetype lineType)
        {
            foreach (var geometry in geometries)
            {
                AddSegment(geometry, layerName, lineType);
            }
        }

        /// <summary>
        /// The resulting Segment has no Geometry. The pattern is stored on the hatch object, while
        /// Segment.HatchPattern stays unset.
        /// </summary>
        public void AddSegment(PeldatroHatch peldatroHatch, SegmentStyle segmentStyle)
        {
            Linetype lineType = null;
            // An empty line type name leaves Linetype null rather than making an unnamed line
            // type.
            if (!string.IsNullOrEmpty(segmentStyle.LineTypeName))
                lineType = new Linetype() { Name = segmentStyle.LineTypeName };
            // Overwrites any hatch pattern already on the passed hatch object.
            peldatroHatch.HatchPattern = new HatchPattern() { Name = segmentStyle.HatchPatternName };
            _segments.Add(new Segment()
            {
                PeldatroHatch = peldatroHatch,
                Layers = BuildLayers(segmentStyle.Layer.Name),
                Color = segmentStyle.Layer.Color,
                PlotColor = segmentStyle.Layer.PlotColor,
                Linetype = lineType,
                PlotWeight = segmentStyle.Layer.PlotWeight,
                DisplayOrder = segmentStyle.DisplayOrder,
                ViewPortTypeNames = segmentStyle.ViewPortTypeNames,
                MaterialContent = segmentStyle.MaterialContent,
                MaterialName = segmentStyle.MaterialName,
                Scale = segmentStyle.Scale
            });
        }

        /// <summary>
        /// Each hatch gets a fresh HatchPattern and, when a line type is named, a fresh Linetype,
        /// because the loop calls the single overload.
        /// </summary>
        public void AddSegments(IEnumerable<PeldatroHatch> peldatroHatches, SegmentStyle segmentStyle)
        {
            foreach (var peldatroHatch in peldatroHatches)
            {
                AddSegment(peldatroHatch, segmentStyle);
            }
        }

        /// <summary>
        /// Unlike the other style overloads, accepts parent layers that override the table's own.
        /// </summary>
        public void AddSegment(PeldatroText peldatroText, SegmentStyle segmentStyle,IEnumerable<string> parentLayers = null)
        {
            // A new Linetype object is made on every call, even when the name is the same.
            Linetype lineType = null;
            if (!string.IsNullOrEmpty(segmentStyle.LineTypeName))
                lineType = new Linetype() { Name = segmentStyle.LineTypeName };
            _segments.Add(new Segment()
            {
                PeldatroText = peldatroText,
                Layers = BuildLayers(segmentStyle.Layer.Name, parentLayers),
                Color = segmentStyle.Layer.Color,
                PlotColor = segmentStyle.Layer.PlotColor,
                Linetype =lineType,
                Scale = segmentStyle.Scale,
                PlotWeight = segmentStyle.Layer.PlotWeight,
                DisplayOrder = segmentStyle.DisplayOrder,
                ViewPortTypeNames = segmentStyle.ViewPortTypeNames,
                MaterialContent = segmentStyle.MaterialContent,
                MaterialName = segmentStyle.MaterialName
            });
        }
        
        /// <summary>
        /// The single overload is called without parentLayers, so each text always uses the table's
        /// own parent path.
        /// </summary>
        public void AddSegments(IEnumerable<PeldatroText> peldatroTexts, SegmentStyle segmentStyle)
        {
            foreach (var peldatroText in peldatroTexts)
            {
                AddSegment(peldatroText, segmentStyle);
            }
        }

        /// <summary>
        /// A hatch is added only when the style names a pattern; its boundary is the geometry as a
        /// Curve, which is null for non-curve geometry.
        /// </summary>
        public void AddSegment(GeometryBase geometry, SegmentStyle segmentStyle)
        {
            Linetype lineType = null;
            if (!string.IsNullOrEmpty(segmentStyle.LineTypeName))
                lineType = new Linetype() { Name = segmentStyle.LineTypeName };
            PeldatroHatch peldatroHatch = null;
            // An empty or null HatchPatternName means no hatch. Otherwise the hatch's curve list
            // holds the same curve object as Geometry, not a copy.
            if (!string.IsNullOrEmpty(segmentStyle.HatchPatternName))
                peldatroHatch = new PeldatroHatch()
                    {Curves = new List<Curve>() {geometry as Curve},HatchPattern = new HatchPattern() {Name = segmentStyle.HatchPatternName}};
            _segments.Add(new Segment()
            {
                Geometry = geometry,
                Layers = BuildLayers(segmentStyle.Layer.Name),
                Color = segmentStyle.Layer.Color,
                PlotColor = segmentStyle.Layer.PlotColor,
                Linetype = lineType,
                PlotWeight = segmentStyle.Layer.PlotWeight,
                PeldatroHatch = peldatroHatch,
                Scale = segmentStyle.Scale,
                DisplayOrder = segmentStyle.DisplayOrder,
                ViewPortTypeNames = segmentStyle.ViewPortTypeNames,
                MaterialContent = segmentStyle.MaterialContent,
                MaterialName = segmentStyle.MaterialName
            });
        }

        public void AddSegments(IEnumerable<GeometryBase> geometries, SegmentStyle segmentStyle)
        {
            foreach (var geometry in geometries)
            {
                AddSegment(geometry, segmentStyle);
            }
        }

        /// <summary>
        /// Only geometry, layer and colour are set; plot colour and weight keep their defaults.
        /// </summary>
        public void AddSegment(GeometryBase geometry, string layer, Color color)
        {
            // The layer path is built from the table's parent path, since this overload takes no
            // override.
            _segments.Add(new Segment()
            {
                Geometry = geometry,
                Layers = BuildLayers(layer),
                Color = color
            });
        }
        
        /// <summary>
        /// The passed Linetype is stored by reference, so segments that share it see any later
        /// changes made to it.
        /// </summary>
        public void AddSegment(GeometryBase geometry, string layer, Color color, Linetype linetype)
        {
            _segments.Add(new Segment()
            {
                Geometry = geometry,
                Layers = BuildLayers(layer),
                Color = color,
                Linetype = linetype
            });
        }

        /// <summary>
        /// Text gets plot weight 1.0 and the same colour for display and plot.
        /// </summary>
        public void AddSegment(PeldatroText text, string layer, Color color)
        {
            _segments.Add(new Segment()
            {
                PlotColor = color,
                PlotWeight = 1.0,
                PeldatroText = text,
                Layers = BuildLayers(layer),
                Color = color
            });
        }
        
        /// <summary>
        /// Unlike the SegmentStyle overload, this leaves the hatch's existing HatchPattern
        /// untouched.
        /// </summary>
        public void AddSegment(PeldatroHatch hatch, string layer, Color color)
        {
            
            _segments.Add(new Segment()
            {
                PeldatroHatch = hatch,
                Layers = BuildLayers(layer),
                Color = color
            });
        }

        /// <summary>
        /// PlotColor is not set here, so it keeps the default Color value while PlotWeight takes
        /// the argument.
        /// </summary>
        public void AddSegment(GeometryBase geometry, string layer, Color color, double plotWeight)
        {
            _segments.Add(new Segment()
            {
                Geometry = geometry,
                Layers = BuildLayers(layer),
                Color = color,
                PlotWeight = plotWeight
            });
        }

        /// <summary>
        /// Background-colour segment drawn on the listed viewport types; defaults are plot weight
        /// 5.0 and display order 5.
        /// </summary>
        public void AddCoverSegment(GeometryBase geometry, string layer,string[] viewPortTypeNames,double plotWeight = 5.0,int displayOrder = 5)
        {
            // Color is never set and stays at its default value; only IsBackgroundColor marks the
            // segment.
            _segments.Add(new Segment()
            {
                Geometry = geometry,
                Layers = BuildLayers(layer),
                IsBackgroundColor = true,
                PlotWeight = plotWeight,
                ViewPortTypeNames = viewPortTypeNames,
                DisplayOrder = displayOrder
            });
        }
        
        /// <summary>
        /// Solid-fill hatch bounded by the geometry itself, which must be a Curve for the boundary
        /// to be non-null.
        /// </summary>
        public void AddDefaultHatchSegment(GeometryBase geometry, string layer, Color color)
        {
            // The same geometry object serves as both Geometry and the only hatch boundary.
            _segments.Add(new Segment()
            {
                Geometry = geometry,
                Layers = BuildLayers(layer),
                Color = color,
                PeldatroHatch = new PeldatroHatch()
                    {Curves = new List<Curve>() {geometry as Curve},HatchPattern = new HatchPattern() {Name = "单一颜色"}}
            });
        }

        /// <summary>
        /// Sets only the material file URL. AddMaterialSegment sets only the name, and
        /// AddMaterialUrlSegment sets both; none of the three sets a colour.
        /// </summary>
        public void AddSegment(GeometryBase geometry, string layer, string materialFileUrl,int displayOrder=0)
        {
            _segments.Add(new Segment()
            {
                Geometry = geometry,
                Layers = BuildLayers(layer),
                MaterialFileUrl = materialFileUrl,
                DisplayOrder = displayOrder
            });
        }
        
        public void AddMaterialSegment(GeometryBase geometry, string layer, string materialName,int displayOrder=0)
        {
            _segments.Add(new Segment()
            {
                Geometry = geometry,
                Layers = BuildLayers(layer),
                MaterialName = materialName,
                DisplayOrder = displayOrder
            });
        }
        
        public void AddMaterialUrlSegment(GeometryBase geometry, string layer, string materialUrl,string materialName,int displayOrder=0)
        {
            _segments.Add(new Segment()
            {
                Geometry = geometry,
                Layers = BuildLayers(layer),
                MaterialFileUrl = materialUrl,
                MaterialName = materialName,
                DisplayOrder = displayOrder
            });
        }

        /// <summary>
        /// Each border becomes a separate Segment through the three-argument GeometryBase overload.
        /// </summary>
        public void AddSegments(IEnumerable<GeometryBase> displayBorders, string layer, Color color)
        {
            foreach (var geometry in displayBorders)
            {
                AddSegment(geometry, layer, color);
            }
        }

        /// <summary>
        /// Each text goes through the text overload, so every one gets plot weight 1.0 and a plot
        /// colour matching its colour.
        /// </summary>
        public void AddSegments(IEnumerable<PeldatroText> texts, string layer, Color color)
        {
            foreach (var geometry in texts)
            {
                AddSegment(geometry, layer, color);
            }
        }
        
        /// <summary>
        /// The plotWeight argument is applied to every geometry through the four-argument double
        /// overload.
        /// </summary>
        public void AddSegments(IEnumerable<GeometryBase> displayBorders, string layer, Color color,double plotWeight)
        {
            foreach (var geometry in displayBorders)
            {
                AddSegment(geometry, layer, color,plotWeight);
            }
        }
        /// <summary>
        /// Overwrites the layer path of every passed segment, mutating the caller's objects;
        /// viewport names are replaced only when given. Null input does nothing.
        /// </summary>
        public void AddSegmentsWithoutLayer(IEnumerable<Segment> segments, string layer, IEnumerable<string> parentLayers = null,string[] viewPortTypeNames=null)
        {
            if (segments != null)
            {
                // Materialising once makes the loop and the Union see the same objects. Otherwise
                // a lazily built sequence would be enumerated twice and could yield new Segment
                // objects without the layer changes.
                segments = segments.ToList();
                foreach (var segment in segments)
                {
                    // Each segment gets its own deferred Append sequence, but all of them read the
                    // same parent source.
                    segment.Layers = BuildLayers(layer, parentLayers);
                    if (viewPortTypeNames != null)
                    {
                        segment.ViewPortTypeNames = viewPortTypeNames;
                    }
                }
                // Union drops duplicates by reference, so a segment already in the table is not
                // added twice.
                _segments = _segments.Union(segments).ToList();
            }
        }

        public void AddSegments(IEnumerable<Segment> segments)
        {
            // Segment does not override Equals, so Union compares references. It also collapses
            // duplicates already in the table, for example a segment added twice through
            // AddSegment(Segment) ends up once. A null argument makes Union throw.
            _segments = _segments.Union(segments).ToList();
        }

        /// <summary>
        /// Shared styling for the style-based overloads; Layer must be set because name, colours
        /// and plot weight are read from it.
        /// </summary>
        public class SegmentStyle
        {
            public int DisplayOrder { get; set; }

            public string LineTypeName { get; set; }
            
            public string[] ViewPortTypeNames { get; set; }
            
            public Layer Layer { get; set; }
            
            /// <summary>
            /// Matches Segment's own default of 100, and every style-based overload copies it.
            /// </summary>
            public int Scale { get; set; }=100;
            
            /// <summary>
            /// In the GeometryBase overload this decides whether a hatch is created. The
            /// PeldatroHatch overload applies it even when it is null or empty.
            /// </summary>
            public string HatchPatternName
            {
                get;
                set;
            }
            
            /// <summary>
            /// The array reference is shared by every segment created from this style, so changing
            /// its bytes affects all of them.
            /// </summary>
            public byte[] MaterialContent { get; set; }
        
            public string MaterialName { get; set; }
        }
    }
    
}
