/*
 * Describes a room type and resolves its masonry material and three cladding materials from a
 * cache by id. The cache provider is not serialized, so a deserialized instance finds nothing
 * until SetCacheProvider is called. Each find returns null when no provider is set or the entry is
 * absent. Otherwise it hands the provider on to the material it returns, so that object can
 * resolve its own references.
 */
using Peldatro.Infra.Caching;
using System;

namespace Peldatro.Shared.Application.Contracts.Material
{
    [Serializable]
    public class RoomTypeMaterials
    {
        [NonSerialized]
        private Lazy<ICacheProvider> _cacheProvider;

        public long Id { get; set; }

        public string Name { get; set; }

        public bool IsVoid { get; set; }

        public int? FinishLevel { get; set; }

        public int? StructureLevel { get; set; }

        /// <summary>
        /// 面积系数
        /// </summary>
        public double AreaCoefficient { get; set; }

        /// <summary>
        /// 活荷载
        /// </summary>
        public double LivingLoad { get; set; }


        /// <summary>
        /// 砌体材料Id
        /// </summary>
        public long MasonryMaterialId { get; set; }

        /// <summary>
        /// 外立面包层材料Id
        /// </summary>
        public long WallCladdingMaterialId { get; set; }

        /// <summary>
        /// 顶棚包层材料Id
        /// </summary>
        public long CeilingMaterialId { get; set; }

        /// <summary>
        /// 地面包层材料Id
        /// </summary>
        public long FlooringMaterialId { get; set; }

        /// <summary>
        /// Only stores the reference; this class first reads the provider through Value when a find
        /// runs.
        /// </summary>
        public void SetCacheProvider(Lazy<ICacheProvider> cacheProvider)
        {
            _cacheProvider = cacheProvider;
        }

        public async System.Threading.Tasks.Task<RoomMasonryMaterial> FindRoomMasonryMaterialAsync()
        {
            if (_cacheProvider == null)
            {
                return null;
            }

            // The key is the prefix plus the id, so a MasonryMaterialId of 42 looks up
            // "MasonryMaterial:42".
            var key = $"MasonryMaterial:{MasonryMaterialId}";
            var cachedMaterial = (await _cacheProvider.Value.GetAsync<RoomMasonryMaterial>(key))?.Value;
            // Passes the same lazy provider to the found material; a missing entry skips this step
            // and returns null.
            cachedMaterial?.SetCacheProvider(_cacheProvider);
            return cachedMaterial;
        }

        public async System.Threading.Tasks.Task<RoomCladdingMaterial> FindWallCladdingMaterialAsync()
        {
            if (_cacheProvider == null)
            {
                return null;
            }

            // Wall, ceiling and flooring lookups share the "CladdingMaterial:" prefix and differ
            // only in which id they append.
            var key = $"CladdingMaterial:{WallCladdingMaterialId}";
            var cachedMaterial = (await _cacheProvider.Value.GetAsync<RoomCladdingMaterial>(key))?.Value;
            cachedMaterial?.SetCacheProvider(_cacheProvider);
            return cachedMaterial;
        }

        public async System.Threading.Tasks.Task<RoomCladdingMaterial> FindCeilingMaterialAsync()
        {
            if (_cacheProvider == null)
            {
                return null;
            }

            var key = $"CladdingMaterial:{CeilingMaterialId}";
            var cachedMaterial = (await _cacheProvider.Value.GetAsync<RoomCladdingMaterial>(key))?.Value;
            cachedMaterial?.SetCacheProvider(_cacheProvider);
            return cachedMaterial;
        }

        public async System.Threading.Tasks.Task<RoomCladdingMaterial> FindFlooringMaterialAsync()
        {
            if (_cacheProvider == null)
            {
                return null;
            }

            var key = $"CladdingMaterial:{FlooringMaterialId}";
            var cachedMaterial = (await _cacheProvider.Value.GetAsync<RoomCladdingMaterial>(key))?.Value;
            cachedMaterial?.SetCacheProvider(_cacheProvider);
            return cachedMaterial;
        }
    }
}
