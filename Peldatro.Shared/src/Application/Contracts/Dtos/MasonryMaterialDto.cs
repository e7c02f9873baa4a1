using Peldatro.Abstract.Enum;
using Peldatro.Shared.Application.Contracts.Material;

namespace Peldatro.Shared.Application.Contracts.Dtos
{
    /// <summary>
    /// Masonry block with dimensions in millimetres, a strength grade and general and detail hatch
    /// patterns.
    /// </summary>
    public class MasonryMaterialDto : MaterialDto
    {
        /// <summary>
        /// 长度，单位mm
        /// </summary>
        public int Length { get; set; }
        /// <summary>
        /// 宽度，单位mm
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// 高度，单位mm
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// 强度等级
        /// </summary>
        public IntensityType IntensityType { get; set; }
        /// <summary>
        /// 强度等级名称
        /// </summary>
        public string IntensityTypeName => IntensityType.ToString();

        /// <summary>
        /// 排序优先编号
        /// </summary>
        public int Priority { get; set; }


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
