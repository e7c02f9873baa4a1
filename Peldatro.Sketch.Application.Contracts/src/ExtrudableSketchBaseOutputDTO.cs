/*
 * Read-side sketch data that derives extrusion geometry from Height and Contour. ExtrusionVector
 * and ExtrudableContour can be overridden, and both Rail and GetSolidBoudingBoxes build on them.
 * Rail is a vertical line through the polyline centre, and the bounding boxes are the contour's
 * box stretched along the extrusion.
 */
using System;
using System.Collections.Generic;
using Peldatro.Abstract.Enum;
using Rhino.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos;

[Serializable]
public abstract class ExtrudableSketchBaseOutputDTO: SketchBaseOutputDto
{
    public int TypicalFloorHeight { get; set; }

    public virtual int Height { get; set; }

    public virtual bool IsDefaultHeight { get; set; }
    

    public int BottomHeight { get; set; }

    public int DisplayHeight { get; set; }

    public Curve Contour { get; set; }

    public virtual Vector3d ExtrusionVector => Vector3d.ZAxis * Height;

    public virtual Curve ExtrudableContour => Contour;

    public bool IsNeedUpdateSolid { get; set; } = true;

    public virtual Curve Rail
    {
        get
        {
            // Rail is built only when the contour converts to a polyline and is null otherwise.
            // Contour itself must be non-null.
            if (Contour.TryGetPolyline(out Polyline polyline))
            {
                var centerPoint = polyline.CenterPoint();
                return new LineCurve(centerPoint, centerPoint + ExtrusionVector);
            }

            return null;
        }
    }

    public virtual BoundingBox[] GetSolidBoudingBoxes(Transform transform)
    {
        var result = new List<BoundingBox>();
        var bdBox = ExtrudableContour.GetBoundingBox(false);
        Point3d minP = new Point3d(bdBox.Min);
        Point3d maxP = new Point3d(bdBox.Max);
        // For architecture the box's max corner is raised by the extrusion vector. Other
        // disciplines move the min corner instead.
        if (Discipline == Discipline.Architecture)
        {
            maxP.Transform(Transform.Translation(ExtrusionVector));
            bdBox =  new BoundingBox(bdBox.Min, maxP);
        }
        else
        {
            minP.Transform(Transform.Translation(ExtrusionVector));
            bdBox = new BoundingBox(minP, bdBox.Max);
        }

        // The box is shifted by BottomHeight minus DisplayHeight; for example, bottom 0 and
        // display 1000 shift it down 1000.
        bdBox.Transform(Transform.Translation(Vector3d.ZAxis*(BottomHeight-DisplayHeight)));
        result.Add(bdBox);

        // When a transform is supplied, a second, transformed box is appended, so the result holds
        // one or two boxes.
        if (transform != default)
        {
            bdBox.Transform(transform);
            result.Add(bdBox);
        }

        return result.ToArray();
    }
}
