using Peldatro.Abstract.Enum;

namespace Peldatro.Shared.Application.Contracts.Dtos
{
    /// <summary>
    /// Common material attributes. The derived types add hatch patterns and their type-specific
    /// fields.
    /// </summary>
    public class MaterialDto : MaterialBaseDto
    {
        public long ProjectId { get; set; }

        /// <summary>
        /// 计量单位，单位字符串由用户填写
        /// </summary>
        public string MeasurementUnit { get; set; }

        /// <summary>
        /// 单价
        /// </summary>
        public double UnitPrice { get; set; }

        /// <summary>
        /// 荷载，例如：厚板头10，薄板头8
        /// </summary>
        public double UnitLoad { get; set; }

        /// <summary>
        /// 导热系数
        /// </summary>
        public double HeatConductivity { get; set; }

        /// <summary>
        /// 防火等级
        /// </summary>
        public MaterialFireRating MaterialFireRating { get; set; }
        /// <summary>
        /// This name and the waterproof name below are enum member names, computed on read and
        /// never set directly.
        /// </summary>
        public string MaterialFireRatingName => MaterialFireRating.ToString();

        /// <summary>
        /// 防水等级
        /// </summary>
        public MaterialWaterProofGrade MaterialWaterProofGrade { get; set; }
        public string MaterialWaterProofGradeName => MaterialWaterProofGrade.ToString();
        /// <summary>
        /// 生产厂商
        /// </summary>
        public string Supplier { get; set; }

        /// <summary>
        /// 施工单位
        /// </summary>
        public string Implementer { get; set; }

        /// <summary>
        /// 贴图Id
        /// </summary>
        public long TexturingId { get; set; }

        /// <summary>
        /// TexturingUrl and TexturingFileUrl are separate fields and are filled independently.
        /// </summary>
        public string TexturingUrl { get; set; }
        /// <summary>
        /// 贴图文件路径
        /// </summary>
        public string TexturingFileUrl { get; set; }
    }
}
