/*
 * Keeps a hatch pattern's name, icon, serial number and content, and copies them to or from a
 * cache entry keyed "MaterialHatchPattern:{id}", which is the key the materials' hatch-pattern
 * finders read. Build it with a provider and id, then call LoadCacheAsync to fill it;
 * SaveCacheAsync stores it for 90 days.
 */
using System;
using System.Threading.Tasks;
using Peldatro.Infra.Caching;
using Peldatro.Infra.Caching.Core;

namespace Peldatro.Shared.Application.Contracts.Material;

[Serializable]
public class MaterialHatchPattern
{
    /// <summary>
    /// 索引对象 缓存的key格式
    /// </summary>
    private const string _keyPattern = "MaterialHatchPattern:{0}";

    /// <summary>
    /// Set only by the two-argument constructor; an instance from the parameterless one has no
    /// provider, so LoadCacheAsync leaves it unchanged.
    /// </summary>
    [NonSerialized]
    private readonly ICacheProvider _cacheProvider;

    /// <summary>
    /// id
    /// </summary>
    public long Id { get; set; }

    public MaterialHatchPattern()
    {
    }

    public MaterialHatchPattern(ICacheProvider cacheProvider, long id)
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
        if (this._cacheProvider != null)
        {
            // For Id 42 the key is "MaterialHatchPattern:42"; a miss leaves every field as it was,
            // and Id is never overwritten.
            var entity = (await _cacheProvider
                    .GetAsync<MaterialHatchPattern>(string.Format(_keyPattern, this.Id)))
                ?.Value;

            if (entity != null)
            {
                this.Name = entity.Name;
                this.IconUrl = entity.IconUrl;
                this.SerialNumber = entity.SerialNumber;
                this.Content = entity.Content;
            }
        }
    }

    /// <summary>
    /// 保存到缓存中
    /// </summary>
    /// <returns></returns>
    public async Task SaveCacheAsync(ICacheProvider cacheProvider, long id)
    {
        // Nothing is saved when Name is blank. The key uses the id argument, not Id, and this
        // instance itself is stored after empty fields get the placeholders below, which also
        // change it in memory.
        if (cacheProvider != null && !string.IsNullOrWhiteSpace(Name))
        {
            if (string.IsNullOrEmpty(SerialNumber))
            {
                SerialNumber = "-";
            }

            if (string.IsNullOrEmpty(IconUrl))
            {
                IconUrl = "/";
            }

            if (string.IsNullOrEmpty(Content))
            {
                Content = "-";
            }

            //默认90天
            await cacheProvider.SetAsync<MaterialHatchPattern>(string.Format(_keyPattern, id), this,
                TimeSpan.FromDays(90));
        }
    }

    public string Name { get; set; }

    public string IconUrl { get; set; }

    public string SerialNumber { get; set; }

    /// <summary>
    /// 线图片
    /// </summary>
    public string Content { get; set; }
}
