/*
 * Extends the common material record with general- and detail-drawing hatch patterns, each held
 * both as an id plus URL and as a name plus content.
 */
namespace Peldatro.Shared.Application.Contracts.Dtos
{
    public class PanelMaterialDto : MaterialDto
    {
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

        /// <summary>
        /// Name and content pair for the general drawing pattern, alongside its id and URL.
        /// </summary>
        public string GeneralDrawingName { get; set; }
        public string GeneralDrawingContent { get; set; }

        public string DetailDrawingName { get; set; }
        public string DetailDrawingContent { get; set; }
    }
}
