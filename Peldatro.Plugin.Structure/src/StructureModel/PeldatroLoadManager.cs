/*
 * Turns solids in the shared workspace into loads on structural members. A beam's load comes from
 * the walls and parapets resting on it, each weighted by how much of the beam's contour it covers,
 * plus the cladding on those supports and on the beam itself. Shear walls and columns get only
 * their own cladding. Supports are found in stages: a bounding-box overlap of segments, then a
 * Brep contact test, then a contour overlap ratio. Volumes are divided by 1000³ before multiplying
 * by unit loads.
 */
using static MoreLinq.Extensions.DistinctByExtension;
using Peldatro.Geometry;
using Peldatro.Geometry.Material;
using Peldatro.Plugin.Graphics;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Sketch.Application.Contracts.Dtos.Room;
using Peldatro.Solid.Application.Contracts.Dtos;
using Peldatro.Solid.Application.Contracts.Dtos.Cladding;
using Peldatro.Solid.Application.Contracts.Dtos.Column;
using Peldatro.Solid.Application.Contracts.Dtos.Slab;
using Peldatro.Solid.Application.Contracts.Dtos.Wall;
using Newtonsoft.Json;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Peldatro.Plugin.Structure.StructureModel
{
    public class PeldatroLoadManager
    {
        /// <summary>
        /// Sums volume × unit load × share for each support. Each solid's SketchId must appear in
        /// idRatios or First throws. Example: bodies totalling 2×10⁹ with unit load 20 and ratio
        /// 0.5 add 2 × 20 × 0.5 = 20.
        /// </summary>
        private static double CalculateSolidLoad(IEnumerable<SolidNoBearingWallBaseOutputDTO> solidNoBearingWallBaseOutputs, IdRatio[] idRatios)
        {
            double load = 0;
            foreach (var solidNoBearingWall in solidNoBearingWallBaseOutputs)
            {
                var volume = solidNoBearingWall.Body.Sum(x => x.GetVolume());
                var ratio = idRatios.First(x => x.Id == solidNoBearingWall.SketchId).Ratio;
                load += volume / Math.Pow(1000, 3) * solidNoBearingWall.UnitLoad * ratio;
            }
            return load;
        }

        /// <summary>
        /// Tests every face of every Brep in body against the one face passed in. A face
        /// contributes only when its Brep carries a user string under that face's index.
        /// </summary>
        private static double GetFaceLoad(BrepFace brepFace, IEnumerable<Brep> body)
        {
            double load = 0;
            foreach (var bodyShape in body)
            {
                foreach (var face in bodyShape.Faces)
                {
                    // Any surface-surface contact within tolerance 1 is checked, but only closed
                    // overlap regions add area, so faces that only touch at an edge add nothing.
                    if (Intersection.SurfaceSurface(brepFace.DuplicateSurface(), face.DuplicateSurface(),
                        1, out var curves, out var points))
                    {
                        // The user string keyed by the face index holds the face's cladding
                        // material as JSON. Faces without one are skipped even when they touch.
                        var facelayerString = bodyShape.GetUserString(face.FaceIndex.ToString());
                        if (!facelayerString.IsNullOrEmpty())
                        {
                            var layer = JsonConvert.DeserializeObject<CladdingMaterial>(facelayerString);
                            // Intersection pieces are joined at tolerance 1 before filtering, so
                            // an overlap region returned in several pieces still forms one closed
                            // outline. A null area result counts as zero.
                            var area = Curve.JoinCurves(curves, 1)
                                .Where(c => c.IsClosed && c.IsPlanar())
                                .Sum(c => AreaMassProperties.Compute(c, 1)?.Area ?? 0);
                            // The area is the region where the body face and the cladding face
                            // overlap. Each cladding face adds that area at its layer's thickness
                            // and unit load, divided by 1000³ for mm to m.
                            load += area * layer.Thickness * layer.UnitLoad / Math.Pow(1000, 3);
                        }
                    }
                }
            }

            return load;
        }

        /// <summary>
        /// Cladding for each support is picked by the ids in its CladdingIds, and every face of the
        /// support's body is tested against all of that cladding.
        /// </summary>
        private static double CalculateCladdingLoad(IEnumerable<SolidNoBearingWallBaseOutputDTO> solidNoBearingWallBaseOutputs)
        {
            double load = 0;
            foreach (var solidNoBearingWall in solidNoBearingWallBaseOutputs)
            {
                var claddings = Workspace.Instance.Shapes
                    .OfType<CladdingOutputDTO>()
                    .Where(x => solidNoBearingWall.CladdingIds.Contains(x.Id))
                    .SelectMany(x => x.Body);

                load += solidNoBearingWall.Body.SelectMany(x => x.Faces)
                    .Sum(x => GetFaceLoad(x, claddings));
            }
            return load;
        }

        /// <summary>
        /// Unlike the overload above, cladding is picked here when its segment bounding box meets
        /// the member's, not by id.
        /// </summary>
        private static double CalculateCladdingLoad(SolidBaseOutputDto solidBase)
        {
            var claddings = Workspace.Instance.Shapes
                .OfType<CladdingOutputDTO>()
                .Where(x => BoundingBox.Intersection(BoundingBoxExtend.GetBoundingBox(x.Segments), BoundingBoxExtend.GetBoundingBox(solidBase.Segments)).IsValid)
                .SelectMany(x => x.Body);

            return solidBase.Body.SelectMany(x => x.Faces)
                .Sum(x => GetFaceLoad(x, claddings));
        }

        /// <summary>
        /// Pairs each wall bearing on the beam with the fraction of the beam's contour area that
        /// the wall's contour covers. The list is empty when the beam has no solid.
        /// </summary>
        private static List<IdRatio> GetBeamBearingWallIds(BeamInputDto beam)
        {
            var solidBeam = Workspace.Instance.Shapes.OfType<SolidBeamOutputDTO>().FirstOrDefault(x => x.SketchId == beam.Id);
            var idRatios = new List<IdRatio>();
            if (solidBeam == null) return idRatios;
            // The bounding-box overlap is only a prefilter. Walls with no body, or whose bodies
            // pass Intersected with none of the beam bodies, are dropped next.
            var solidWalls = Workspace.Instance.Shapes.OfType<SolidWallOutputDto>()
                .Where(x => BoundingBox.Intersection(BoundingBoxExtend.GetBoundingBox(x.Segments), BoundingBoxExtend.GetBoundingBox(solidBeam.Segments)).IsValid).ToList();
            foreach (var solidWall in solidWalls)
            {
                if (solidWall.Body == null) continue;
                if (solidWall.Body.Any(b1 => solidBeam.Body.Any(b2 => Intersected(b1, b2))) == false) continue;
                var wall = Workspace.Instance.Shapes.First(s => s.Id == solidWall.SketchId) as WallOutputDto;
                var curves1 = Curve.CreateBooleanIntersection(wall.Contour, beam.Contour, 1);
                // Example: a 6000 × 200 beam contour (1.2×10⁶) covered on 3000 × 200 (6×10⁵) by a
                // wall gives a ratio of 0.5. The id stored is the wall sketch's id, which
                // CalculateSolidLoad matches against SketchId.
                var ratio = curves1.Sum(x => AreaMassProperties.Compute(x, 1).Area) / AreaMassProperties.Compute(beam.Contour, 1).Area;
                idRatios.Add(new IdRatio() { Id = wall.Id, Ratio = ratio });
            }

            return idRatios;
        }

        /// <summary>
        /// Same steps as GetBeamBearingWallIds, applied to parapet solids and the parapet sketch
        /// contour.
        /// </summary>
        private static List<IdRatio> GetBeamBearingParapetIds(BeamInputDto beam)
        {
            var solidBeam = Workspace.Instance.Shapes.OfType<SolidBeamOutputDTO>().FirstOrDefault(x => x.SketchId == beam.Id);
            var idRatios = new List<IdRatio>();
            if (solidBeam == null) return idRatios;
            var solidParapets = Workspace.Instance.Shapes.OfType<SolidParapetOutputDTO>()
                .Where(x => BoundingBox.Intersection(BoundingBoxExtend.GetBoundingBox(x.Segments), BoundingBoxExtend.GetBoundingBox(solidBeam.Segments)).IsValid).ToList();
            foreach (var solidParapet in solidParapets)
            {
                if (solidParapet.Body == null) continue;
                if (solidParapet.Body.Any(b1 => solidBeam.Body.Any(b2 => Intersected(b1, b2))) == false) continue;
                var wall = Workspace.Instance.Shapes.First(s => s.Id == solidParapet.SketchId) as ParapetOutputDto;
                var curves1 = Curve.CreateBooleanIntersection(wall.Contour, beam.Contour, 1);
                var ratio = curves1.Sum(x => AreaMassProperties.Compute(x, 1).Area) / AreaMassProperties.Compute(beam.Contour, 1).Area;
                idRatios.Add(new IdRatio() { Id = wall.Id, Ratio = ratio });
            }

            return idRatios;
        }

        /// <summary>
        /// Same steps as GetBeamBearingWallIds, with the slab's solid and contour in place of the
        /// beam's.
        /// </summary>
        private static List<IdRatio> GetSlabBearingWallIds(SlabInputDto slab)
        {
            var solidSlab = Workspace.Instance.Shapes.OfType<SolidSlabOutputDTO>().FirstOrDefault(x => x.SketchId == slab.Id);
            var idRatios = new List<IdRatio>();
            if (solidSlab == null) return idRatios;
            var solidWalls = Workspace.Instance.Shapes.OfType<SolidWallOutputDto>()
                .Where(x => BoundingBox.Intersection(BoundingBoxExtend.GetBoundingBox(x.Segments), BoundingBoxExtend.GetBoundingBox(solidSlab.Segments)).IsValid).ToList();
            foreach (var solidWall in solidWalls)
            {
                if (solidWall.Body == null) continue;
                if (solidWall.Body.Any(b1 => solidSlab.Body.Any(b2 => Intersected(b1, b2))) == false) continue;
                var wall = Workspace.Instance.Shapes.First(s => s.Id == solidWall.SketchId) as WallOutputDto;
                var curves1 = Curve.CreateBooleanIntersection(wall.Contour, slab.Contour, 1);
                var ratio = curves1.Sum(x => AreaMassProperties.Compute(x, 1).Area) / AreaMassProperties.Compute(slab.Contour, 1).Area;
                idRatios.Add(new IdRatio() { Id = wall.Id, Ratio = ratio });
            }

            return idRatios;
        }

        /// <summary>
        /// Same steps as GetSlabBearingWallIds, applied to parapets.
        /// </summary>
        private static List<IdRatio> GetSlabBearingParapetIds(SlabInputDto slab)
        {
            var solidSlab = Workspace.Instance.Shapes.OfType<SolidSlabOutputDTO>().FirstOrDefault(x => x.SketchId == slab.Id);
            var idRatios = new List<IdRatio>();
            if (solidSlab == null) return idRatios;
            var solidParapets = Workspace.Instance.Shapes.OfType<SolidParapetOutputDTO>()
                .Where(x => BoundingBox.Intersection(BoundingBoxExtend.GetBoundingBox(x.Segments), BoundingBoxExtend.GetBoundingBox(solidSlab.Segments)).IsValid).ToList();
            foreach (var solidParapet in solidParapets)
            {
                if (solidParapet.Body == null) continue;
                if (solidParapet.Body.Any(b1 => solidSlab.Body.Any(b2 => Intersected(b1, b2))) == false) continue;
                var wall = Workspace.Instance.Shapes.First(s => s.Id == solidParapet.SketchId) as ParapetOutputDto;
                var curves1 = Curve.CreateBooleanIntersection(wall.Contour, slab.Contour, 1);
                var ratio = curves1.Sum(x => AreaMassProperties.Compute(x, 1).Area) / AreaMassProperties.Compute(slab.Contour, 1).Area;
                idRatios.Add(new IdRatio() { Id = wall.Id, Ratio = ratio });
            }

            return idRatios;
        }

        /// <summary>
        /// Returns true only when BrepBrep reports success and the boolean intersection is either
        /// null or made only of pieces with volume at most 1E5. Any larger shared piece gives
        /// false.
        /// </summary>
        private static bool Intersected(Brep brep1, Brep brep2)
        {
            var brep4 = Brep.CreateBooleanIntersection(brep1, brep2, 1);
            if (Intersection.BrepBrep(brep1, brep2, 1, out var c2, out var p2))
            {
                if (brep4 == null) return true;
                return brep4.Any(x => x.GetVolume() > 1E5) == false;
            }

            return false;
        }

        /// <summary>
        /// Writes the bearing wall and parapet lists back onto the beam before using them, so the
        /// input DTO changes as a side effect.
        /// </summary>
        public static double GetBeamLoad(BeamInputDto beam)
        {
            beam.BearingWallIds = GetBeamBearingWallIds(beam);
            beam.BearingParapetIds = GetBeamBearingParapetIds(beam);

            var solidWalls = Workspace.Instance.Shapes.OfType<SolidWallOutputDto>()
                .Where(x => beam.BearingWallIds.Any(w => w.Id == x.SketchId)).OrderBy(x => x.PhysicalFloorId).DistinctBy(x => x.SketchId).ToList();
            var solidParapets = Workspace.Instance.Shapes.OfType<SolidParapetOutputDTO>()
                .Where(x => beam.BearingParapetIds.Any(w => w.Id == x.SketchId)).OrderBy(x => x.PhysicalFloorId).DistinctBy(x => x.SketchId).ToList();

            // Walls and parapets are merged into one sequence of their shared base type, so the
            // volume and cladding loads cover both.
            var solidBearings = solidWalls.Union<SolidNoBearingWallBaseOutputDTO>(solidParapets);
            var solidLoad = CalculateSolidLoad(solidBearings, beam.BearingParapetIds.Union(beam.BearingWallIds).ToArray());

            // As with the supports, the beam's lowest-floor solid is taken. First throws if the
            // beam has no solid.
            var solidSelf = Workspace.Instance.Shapes.OfType<SolidBeamOutputDTO>()
                .Where(x => x.SketchId == beam.Id).OrderBy(x => x.PhysicalFloorId).First();
            var cladding = CalculateCladdingLoad(solidBearings) +
                CalculateCladdingLoad(solidSelf);
            // Spreads the total over the base curve length and scales by 1000. Example: a total of
            // 12 on a curve of length 6000 gives 12 / 6000 × 1000 = 2.
            return (solidLoad + cladding) / beam.BaseCurve.GetLength() * 1000;
        }

        /// <summary>
        /// Contour area at tolerance 1, with no unit conversion.
        /// </summary>
        private static double GetSlabArea(SlabInputDto slab)
        {
            return AreaMassProperties.Compute(slab.Contour, 1).Area;
        }

        /// <summary>
        /// Takes the cladding on the shear wall's lowest-floor solid, divided by its base curve
        /// length and scaled by 1000 as in GetBeamLoad.
        /// </summary>
        public static double GetShearWallLoad(ShearWallInputDto shearWall)
        {
            var solidSelf = Workspace.Instance.Shapes.OfType<SolidShearWallOutputDTO>()
                .Where(x => x.SketchId == shearWall.Id).OrderBy(x => x.PhysicalFloorId).First();
            var cladding = CalculateCladdingLoad(solidSelf);
            return (cladding) / shearWall.BaseCurve.GetLength() * 1000;
        }

        /// <summary>
        /// Returns the column's cladding load as a total, not divided by any length. First throws
        /// when the column has no solid.
        /// </summary>
        public static double GetColumnLoad(ColumnBaseInputDTO columnBase)
        {
            var solidSelf = Workspace.Instance.Shapes.OfType<SolidColumnOutputDTO>()
                .Where(x => x.SketchId == columnBase.Id).OrderBy(x => x.PhysicalFloorId).First();
            return CalculateCladdingLoad(solidSelf);
        }
    }
}
