/*
 * Extends the common material record with a cladding category, type and thickness. It also holds
 * two hatch patterns, elevation and section, each given both as an id plus URL and as a name plus
 * content.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Geometry;
using Peldatro.Shared.Application.Contracts.Material;
using Rhino.DocObjects;

namespace Peldatro.Shared.Application.Contracts.Dtos
{
    public class CladdingMaterialDto : MaterialDto
    {
        public long CladdingCategoryId { get; set; }
        public CladdingType CladdingType { get; set; }
        /// <summary>
        /// Recomputed from CladdingType on every read through the ToName extension, so it has no
        /// setter and cannot drift from the enum.
        /// </summary>
        public string CladdingTypeName => CladdingType.ToName();
        public double Thickness { get; set; }

        public long ElevationHatchPatternId { get; set; }
        public string ElevationHatchPatternUrl { get; set; }

        public long SectionHatchPatternId { get; set; }
        public string SectionHatchPatternUrl { get; set; }

        public string ElevationHatchPatternName { get; set; }
        public string ElevationHatchPatternContent { get; set; }

        public string SectionHatchPatternName { get; set; }
        public string SectionHatchPatternContent { get; set; }

        public string LayerDescription { get; set; }
        public string Notes { get; set; }
    }
}
