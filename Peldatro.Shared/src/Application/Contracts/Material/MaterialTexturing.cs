/*
 * Keeps a texture's name, icon, serial number and file URL, and copies them to or from a cache
 * entry keyed "MaterialTexturing:{id}", the key read by the materials' FindTexturingAsync. Build
 * it with a provider and id, then LoadCacheAsync fills it; SaveCacheAsync stores a copy for 90
 * days.
 */
using System;
using System.Threading.Tasks;
using Peldatro.Infra.Caching;
using Peldatro.Infra.Caching.Core;

namespace Peldatro.Shared.Application.Contracts.Material;

/// <summary>
/// 纹理
/// </summary>
[Serializable]
public class MaterialTexturing
{
    private const string _keyPattern = "MaterialTexturing:{0}";

    [NonSerialized]
    private readonly ICacheProvider _cacheProvider;

    /// <summary>
    /// Get-only and set only by the two-argument constructor, so the copy written by SaveCacheAsync
    /// carries Id 0.
    /// </summary>
    public long Id { get; }

    public MaterialTexturing()
    {
    }


    /// <param name="cacheProvider"></param>
    /// <param name="id"></param>
    public MaterialTexturing(ICacheProvider cacheProvider, long id)
    {
        _cacheProvider = cacheProvider;
        Id = id;
    }


    /// <summary>
    /// 获取缓存中的值
    /// </summary>
    /// <returns></returns>
    public async Task LoadCacheAsync()
    {
        // Does nothing without a provider; a cache miss leaves every field as it was.
        if (this._cacheProvider != null)
        {
            var entity = (await _cacheProvider.GetAsync<MaterialTexturing>(string.Format(_keyPattern, this.Id)))
                ?.Value;

            if (entity != null)
            {
                this.Name = entity.Name;
                this.IconUrl = entity.IconUrl;
                this.SerialNumber = entity.SerialNumber;
                this.FileUrl = entity.FileUrl;
            }
        }
    }

    /// <summary>
    /// 保存到缓存中
    /// </summary>
    /// <returns></returns>
    public async Task SaveCacheAsync(ICacheProvider cacheProvider, long id)
    {
        // Saves only when both Name and FileUrl are non-blank; the key takes the id argument, so 7
        // gives "MaterialTexturing:7". An empty SerialNumber becomes "-" and an empty IconUrl "/",
        // on this instance as well as on the stored copy.
        if (cacheProvider != null && !string.IsNullOrWhiteSpace(Name) && !string.IsNullOrWhiteSpace(FileUrl))
        {
            if (string.IsNullOrEmpty(SerialNumber))
            {
                SerialNumber = "-";
            }

            if (string.IsNullOrEmpty(IconUrl))
            {
                IconUrl = "/";
            }

            //默认90天
            await cacheProvider.SetAsync(string.Format(_keyPattern, id), new MaterialTexturing
            {
                Name = Name,
                SerialNumber = SerialNumber,
                FileUrl = FileUrl,
                IconUrl = IconUrl,
            }, TimeSpan.FromDays(90));
        }
    }

    public string Name { get; set; }

    public string IconUrl { get; set; }

    public string SerialNumber { get; set; }

    public string FileUrl { get; set; }
}
