/*
 * Abstract base for drawing annotations, holding drawing scale, plane, body curves, texts and a
 * segment table. Subclasses fill Body and Texts in Build; GenerateSegments then sorts them into
 * segments.
 */
using System.Collections.Generic;
using Rhino.Geometry;

namespace Peldatro.Geometry.Annotation;

public abstract class AnnotationBase
{
    public int Scale { get; set; }
    public Plane Plane { get; set; }
    public List<Curve> Body { get; set; }
    public List<PeldatroText> Texts { get; set; }
    public SegmentTable Segments { get; set; }
    public SegmentTable.SegmentStyle SegmentStyle;
    public string[] ParentLayers;

    protected AnnotationBase()
    {
        
    }
    
    protected AnnotationBase(int scale, string[] parentLayers,SegmentTable.SegmentStyle segmentStyle)
    {
        Scale = scale;
        ParentLayers = parentLayers;
        SegmentStyle = segmentStyle;
    }

    /// <summary>
    /// Width of the combined bounding box of Texts along the X axis. Texts must already be set, for
    /// example by Build.
    /// </summary>
    public virtual double GetTextLength()
    {
        return Texts.GetBoundingBox().Max.X - Texts.GetBoundingBox().Min.X;
    }

    /// <summary>
    /// Replaces Body and Texts with new empty lists, so overrides that call it first start from a
    /// clean state.
    /// </summary>
    public virtual void Build()
    {
        Body = new List<Curve>();
        Texts = new List<PeldatroText>();
    }
    
    /// <summary>
    /// Makes a new table on each call. Overrides call this first and then add Body and Texts to it.
    /// </summary>
    public virtual void GenerateSegments()
    {
        Segments = new SegmentTable(ParentLayers);
    }
}
