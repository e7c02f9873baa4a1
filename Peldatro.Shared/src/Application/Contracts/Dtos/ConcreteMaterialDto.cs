/*
 * Extends the common material record with a strength grade and with general- and detail-drawing
 * hatch pattern ids and URLs.
 */
using Peldatro.Abstract.Enum;
using Peldatro.Shared.Application.Contracts.Material;

namespace Peldatro.Shared.Application.Contracts.Dtos
{
    public class ConcreteMaterialDto : MaterialDto
    {
        public StrengthGrade StrengthGrade { get; set; }
        /// <summary>
        /// Read-only text from the enum's ToString, which is the member name for a defined value,
        /// recomputed from StrengthGrade on each read.
        /// </summary>
        public string StrengthGradeName => StrengthGrade.ToString();

        /// <summary>
        /// 建筑总平面图的填充图案Id
        /// </summary>
        public long GeneralDrawingHatchPatternId { get; set; }

        public string GeneralDrawingHatchPatternUrl { get; set; }

        /// <summary>
        /// 详图的填充图案Id
        /// </summary>
        public long DetailDrawingHatchPatternId { get; set; }

        public string DetailDrawingHatchPatternUrl { get; set; }
    }
}
