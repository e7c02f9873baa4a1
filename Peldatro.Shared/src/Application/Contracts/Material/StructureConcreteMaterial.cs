/*
 * Holds a structural concrete material's cost, load, thermal, rating and supplier fields, plus the
 * ids of its texture and two hatch patterns, and resolves those ids from a cache. The cache
 * provider must be set with SetCacheProvider before any find; without it, each find returns null.
 * The texture and hatch pattern objects returned here are not given the provider.
 */
using Peldatro.Abstract.Enum;
using Peldatro.Infra.Caching;
using System;

namespace Peldatro.Shared.Application.Contracts.Material
{
    /// <summary>
    /// 结构混凝土材料
    /// </summary>
    [Serializable]
    public class StructureConcreteMaterial
    {
        /// <summary>
        /// Marked NonSerialized, so a copy produced by serialization comes back with no provider,
        /// and every find returns null until it is set again.
        /// </summary>
        [NonSerialized]
        private Lazy<ICacheProvider> _cacheProvider;

        /// <summary>
        /// 材料名称
        /// </summary>
        public string Name { get; set; }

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
        /// 防水等级
        /// </summary>
        public MaterialWaterProofGrade MaterialWaterProofGrade { get; set; }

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
        /// 建筑总平面图的填充图案Id
        /// </summary>
        public long GeneralDrawingHatchPatternId { get; set; }

        /// <summary>
        /// 详图的填充图案Id
        /// </summary>
        public long DetailDrawingHatchPatternId { get; set; }

        /// <summary>
        /// 强度等级
        /// </summary>
        public StrengthGrade StrengthGrade { get; set; }

        /// <summary>
        /// 设置缓存对象
        /// </summary>
        /// <param name="cacheProvider"></param>
        public void SetCacheProvider(Lazy<ICacheProvider> cacheProvider)
        {
            // Only stores the reference; the provider is first read through Value by a find call.
            _cacheProvider = cacheProvider;
        }

        /// <summary>
        /// 找到贴图
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<MaterialTexturing> FindTexturingAsync()
        {
            if (_cacheProvider == null)
            {
                return null;
            }

            // The key is "MaterialTexturing:" plus the id, so a TexturingId of 7 gives
            // "MaterialTexturing:7". A missing entry yields null through the ?. access.
            var key = $"MaterialTexturing:{TexturingId}";
            return (await _cacheProvider.Value.GetAsync<MaterialTexturing>(key))?.Value;
        }

        /// <summary>
        /// 找到建筑平面图的填充图案
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<MaterialHatchPattern> FindGeneralDrawingHatchPatternAsync()
        {
            if (_cacheProvider == null)
            {
                return null;
            }

            // General and detail patterns share the "MaterialHatchPattern:" prefix, so both ids
            // index one namespace and equal ids return the same cached pattern.
            var key = $"MaterialHatchPattern:{GeneralDrawingHatchPatternId}";
            return (await _cacheProvider.Value.GetAsync<MaterialHatchPattern>(key))?.Value;
        }

        /// <summary>
        /// 找到详图的填充图案
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<MaterialHatchPattern> FindDetailDrawingHatchPatternAsync()
        {
            if (_cacheProvider == null)
            {
                return null;
            }

            // Same lookup as the general pattern, keyed by DetailDrawingHatchPatternId.
            var key = $"MaterialHatchPattern:{DetailDrawingHatchPatternId}";
            return (await _cacheProvider.Value.GetAsync<MaterialHatchPattern>(key))?.Value;
        }
    }
}
