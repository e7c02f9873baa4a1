using System;
using System.Threading.Tasks;
using Peldatro.Abstract.Enum;
using Peldatro.Infra.Caching;

namespace Peldatro.Shared.Application.Contracts.Material;

/// <summary>
/// The provider is NonSerialized. After deserialization, call SetCacheProvider again, or every Find
/// method returns null.
/// </summary>
[Serializable]
public class RoomMasonryMaterial
{
    /// <summary>
    /// 缓存服务提供者
    /// </summary>
    [NonSerialized]
    // ReSharper disable once InconsistentNaming
    private Lazy<ICacheProvider> _cacheProvider; 

    /// <summary>
    /// 构造基础数据
    /// </summary>
    /// <param name="cacheProvider"></param>
    public void SetCacheProvider(Lazy<ICacheProvider> cacheProvider) => this._cacheProvider = cacheProvider;

    public string Name { get; set; }

    /// <summary>
    /// Measurement unit. 计量单位
    /// </summary>
    public string MeasurementUnit { get; set; }

    /// <summary>
    /// 单价 unit price
    /// </summary>
    public double UnitPrice { get; set; }

    /// <summary>
    /// unit load
    /// </summary>
    public double UnitLoad { get; set; }

    /// <summary>
    /// heat conductivity
    /// </summary>
    public double HeatConductivity { get; set; }

    /// <summary>
    /// 材料防火等级
    /// </summary>
    public MaterialFireRating MaterialFireRating { get; set; }

    /// <summary>
    /// 材料防水等级
    /// </summary>
    public MaterialWaterProofGrade MaterialWaterProofGrade { get; set; }

    /// <summary>
    /// 供应商
    /// </summary>
    public string Supplier { get; set; }

    /// <summary>
    /// 施工方
    /// </summary>
    public string Implementer { get; set; }

    /// <summary>
    /// 贴画Id
    /// </summary>
    public long TexturingId { get; set; }

    /// <summary>
    /// 总平图索引
    /// </summary>
    public long GeneralDrawingHatchPatternId { get; set; }

    /// <summary>
    /// 详图图索引
    /// </summary>
    public long DetailDrawingHatchPatternId { get; set; }

    public int Length { get; set; }

    public int Width { get; set; }

    public int Height { get; set; }

    public IntensityType IntensityType { get; set; }

    public int Priority { get; set; }

    /// <summary>
    /// 查找纹理
    /// </summary>
    public async Task<MaterialTexturing> FindTexturingAsync()
    {
        // A missing provider and a cache miss both return null.
        if (this._cacheProvider == null)
        {
            return null;
        }

        // The key must match MaterialTexturing's pattern. For example, TexturingId 3 reads
        // MaterialTexturing:3.
        var keyPattern = $"MaterialTexturing:{this.TexturingId}";
        // The Lazy provider is created on the first lookup, not when it is set.
        return (await this._cacheProvider.Value.GetAsync<MaterialTexturing>(keyPattern))?.Value;
    }

    /// <summary>
    /// 总平面填充图案
    /// </summary>
    /// <returns></returns>
    public async Task<MaterialHatchPattern> FindGeneralDrawingHatchPatternAsync()
    {
        if (this._cacheProvider == null)
        {
            return null;
        }

        // The general and detail drawing patterns share the MaterialHatchPattern key space. They
        // differ only in the id used.
        var keyPattern = $"MaterialHatchPattern:{this.GeneralDrawingHatchPatternId}";
        return (await this._cacheProvider.Value.GetAsync<MaterialHatchPattern>(keyPattern))?.Value;
    }

    /// <summary>
    /// 详图填充图案
    /// </summary>
    /// <returns></returns>
    public async Task<MaterialHatchPattern> FindDetailDrawingHatchPatternAsync()
    {
        if (this._cacheProvider == null)
        {
            return null;
        }

        var keyPattern = $"MaterialHatchPattern:{this.DetailDrawingHatchPatternId}";
        return (await this._cacheProvider.Value.GetAsync<MaterialHatchPattern>(keyPattern))?.Value;
    }
}
