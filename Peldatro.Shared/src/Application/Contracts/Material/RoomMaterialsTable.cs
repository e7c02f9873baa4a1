/*
 * Loads and saves the list of RoomTypeMaterials for one table id under the cache key
 * "RoomMaterialsTable:{Id}". LoadCacheAsync must run before FindRoomTypeMaterials can return
 * anything, and it hands the table's lazy provider to each loaded entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Peldatro.Infra.Caching;
using Peldatro.Infra.Caching.Core;

namespace Peldatro.Shared.Application.Contracts.Material;

public class RoomMaterialsTable
{
    private readonly Lazy<ICacheProvider> _cacheProvider;

    /// <summary>
    /// Null until LoadCacheAsync finds an entry; SaveRoomMaterialsTableCacheAsync does not change
    /// it.
    /// </summary>
    private List<RoomTypeMaterials> _roomTypeMaterials;
    
    public long Id { get; }

    public RoomMaterialsTable(Lazy<ICacheProvider> cacheProvider, long id)
    {
        _cacheProvider = cacheProvider;
        this.Id = id;
    }
    
    private string ContentCachedKey => $"RoomMaterialsTable:{Id}";

    /// <summary>
    /// 加载缓存
    /// </summary>
    /// <returns></returns>
    public async Task LoadCacheAsync()
    {
        // Reading Value creates the lazy provider here if it was not created yet.
        if (this._cacheProvider?.Value == null)
        {
            return;
        }

        var result = await this._cacheProvider.Value
            .GetAsync<List<RoomTypeMaterials>>(ContentCachedKey);

        _roomTypeMaterials = result?.Value;

        _roomTypeMaterials?.ForEach(m => m.SetCacheProvider(this._cacheProvider));
    }

    /// <summary>
    /// 获取指定空间对象类型的材料实体
    /// </summary>
    /// <param name="roomTypeId"></param>
    /// <returns></returns>
    public RoomTypeMaterials FindRoomTypeMaterials(long roomTypeId)
    {
        // Returns the first entry whose Id equals roomTypeId, or null when nothing is loaded or
        // none match.
        return _roomTypeMaterials?.FirstOrDefault(m => m.Id == roomTypeId);
    }
    
    /// <summary>
    /// 保存到RoomMaterialsTable到缓存
    /// </summary>
    /// <returns></returns>
    public async Task SaveRoomMaterialsTableCacheAsync(List<RoomTypeMaterials> roomTypeMaterials)
    {
        // A null or empty list is not written, so an existing cache entry is kept rather than
        // cleared.
        if (this._cacheProvider?.Value == null
            || roomTypeMaterials==null
            || !roomTypeMaterials.Any())
        {
            return;
        }

        //90天
        await this._cacheProvider.Value
            .SetAsync(ContentCachedKey, roomTypeMaterials, TimeSpan.FromDays(90));
    }
}
