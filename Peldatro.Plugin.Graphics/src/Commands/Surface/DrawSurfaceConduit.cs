/*
 * Overlays the faces handed to it as a translucent red fill with their inner loops cut out, drawn
 * in the foreground of perspective viewports only. AddFace and AddFaces put a face's outer loop
 * into polylines and its inner loops into holes, with AddPolyline filtering repeated outlines.
 * ClearPolylines empties both lists. Each redraw paints the projected outlines into a GDI bitmap,
 * writes it to a PNG in the temp folder, loads it back as a DisplayBitmap, draws it at the
 * viewport's top-left corner and deletes the file.
 */
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;

namespace Peldatro.Plugin.Graphics.Commands.Surface
{
    public class DrawSurfaceConduit : DisplayConduit
    {
        /// <summary>
        /// Alpha 50 out of 255 gives a see-through fill. The brush is static and shared by every
        /// conduit instance.
        /// </summary>
        private static Brush brush = new SolidBrush(Color.FromArgb(50, Color.Red));
        /// <summary>
        /// Created on the first perspective redraw at that viewport's size and reused afterwards.
        /// </summary>
        private Bitmap bitmap;
        public IReadOnlyList<Polyline> Polylines => polylines;
        private List<Polyline> polylines = new List<Polyline>();
        private List<Polyline> holes = new List<Polyline>();

        public DrawSurfaceConduit()
        {

        }

        /// <summary>
        /// Returns false and adds nothing when Contains finds the polyline already held, or when
        /// every vertex of some held polyline also appears as a vertex of the new one. The test
        /// compares vertex points exactly, not areas. Example: with square A,B,C,D,A held,
        /// A,B,C,D,E,A is rejected, while a smaller square lying inside it is accepted.
        /// </summary>
        public bool AddPolyline(Polyline polyline)
        {
            if (polylines.Contains(polyline))
            {
                return false;
            }
            //对比现有轮廓点集，如果当前线范围内有其他点，则无效
            else if (polylines.Any(x => x.All(p => polyline.Contains(p))))
            {
                return false;
            }
            polylines.Add(polyline);
            return true;
        }

        public void AddFace(BrepFace face)
        {
            // Outlines and inner loops that do not convert to a polyline are skipped.
            if (!face.OuterLoop.To3dCurve().TryGetPolyline(out Polyline polyline))
            {
                return;
            }
            // The result is discarded, so a rejected outline still lets this face's inner loops be
            // registered as holes.
            _ = AddPolyline(polyline);
            foreach (BrepLoop loop in face.Loops)
            {
                if (loop.LoopType == BrepLoopType.Inner)
                {
                    if (!loop.To3dCurve().TryGetPolyline(out Polyline loopPolyline))
                    {
                        continue;
                    }
                    // An inner loop that matches a held outline vertex for vertex, in the same
                    // order, is skipped rather than added as a hole.
                    if (polylines.Any(x => x.SequenceEqual(loopPolyline)))
                    {
                        continue;
                    }
                    else
                    {
                        holes.Add(loopPolyline);
                    }
                }
            }
        }

        public void AddFaces(IEnumerable<BrepFace> faces)
        {
            faces.ForEach(face => AddFace(face));
        }

        protected override void DrawForeground(DrawEventArgs e)
        {
            // Parallel and other non-perspective views get no highlight.
            if (!e.Viewport.IsPerspectiveProjection)
            {
                return;
            }
            if (bitmap == null)
            {
                bitmap = new Bitmap(e.Viewport.Bounds.Width, e.Viewport.Bounds.Height);
            }
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
            {
                g.Clear(Color.Transparent);
                //创建Holes实图
                GraphicsPath holesPath = new GraphicsPath();
                foreach (var hole in holes)
                {
                    // Each vertex is projected to client pixels and truncated to whole numbers.
                    System.Drawing.Point[] holePoints = (from x in (IEnumerable<Point3d>)hole
                                          select e.Viewport.WorldToClient(x) into x
                                          select new System.Drawing.Point((int)x.X, (int)x.Y)).ToArray();
                    // A closed polyline repeats its first point at the end, so the last point is
                    // dropped before the polygon is built.
                    holesPath.AddPolygon(holePoints.Take(holePoints.Length - 1).ToArray());
                }
                //创建边界实图
                GraphicsPath claddingPath = new GraphicsPath();
                foreach (var polyline in polylines)
                {
                    System.Drawing.Point[] points = (from x in (IEnumerable<Point3d>)polyline
                                      select e.Viewport.WorldToClient(x) into x
                                      select new System.Drawing.Point((int)x.X, (int)x.Y)).ToArray();
                    claddingPath.AddPolygon(points.Take(points.Length - 1).ToArray());
                }
                //Region中去除Holes
                Region region = new Region(claddingPath);
                // Holes are subtracted from the combined outline region, so pixels inside any hole
                // stay unfilled even where they fall within an outline.
                region.Exclude(holesPath);
                g.FillRegion(brush, region);
                g.Flush();
                // The file name is fixed, so every redraw overwrites and then removes the same
                // file.
                string filePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "_____highlgiht.png");
                bitmap.Save(filePath, ImageFormat.Png);
                // The DisplayBitmap is disposed right after drawing, and the file is deleted only
                // after that.
                using (DisplayBitmap displayBitmap = DisplayBitmap.Load(filePath))
                {
                    e.Display.DrawBitmap(displayBitmap, 0, 0);
                }
                System.IO.File.Delete(filePath);
            }
        }

        /// <summary>
        /// Outlines and holes are emptied together; the cached bitmap is kept.
        /// </summary>
        public void ClearPolylines()
        {
            polylines.Clear();
            holes.Clear();
        }
    }
}
