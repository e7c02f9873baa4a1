/*
 * Holds a user's named layer style scheme and an in-memory map from style key to LayerStyle. The
 * map is filled only by LoadCachedContentAsync from the cache entry "LayerStyle:{Id}", so Id must
 * be set first. SaveContentCacheAsync writes that entry but leaves the map untouched, and
 * FindLayerStyle reads only the map.
 */
using Peldatro.Abstract.Enum;
using Peldatro.Infra.Caching;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Peldatro.Shared.Application.Contracts.LayerStyleCfg
{
    [Serializable]
    public class LayerStyleScheme
    {
        public long Id { get; set; }
        public long UserId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        private readonly Dictionary<string, LayerStyle> _layerStyleScheme = new Dictionary<string, LayerStyle>();

        private string ContentCachedKey => $"LayerStyle:{Id}";
        /// <summary>
        /// 从redis缓存中获取原始dwg图层样式方案数据
        /// </summary>
        /// <param name="cacheProvider"></param>
        /// <returns></returns>
        public async Task LoadCachedContentAsync(Lazy<ICacheProvider> cacheProvider)
        {
            if (cacheProvider != null)
            {
                //自动建图需要redis
                var cachedValue = (await cacheProvider.Value.GetAsync<List<LayerStyle>>(ContentCachedKey))?.Value;
                if (cachedValue != null)
                {
                    foreach (var layerStyle in cachedValue)
                    {
                        if (!string.IsNullOrEmpty(layerStyle.Key))
                        {
                            // Styles with empty keys are skipped, and on duplicate keys the later
                            // one wins. Earlier entries are never cleared, so repeated loads
                            // merge.
                            _layerStyleScheme[layerStyle.Key] = layerStyle;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 保存redis缓存
        /// </summary>
        /// <param name="layerStyles"></param>
        /// <returns></returns>
        public async Task SaveContentCacheAsync(Lazy<ICacheProvider> cacheProvider, List<LayerStyle> layerStyles)
        {
            // A null provider, or a null or empty list, writes nothing; otherwise the entry
            // expires after 90 days.
            if (cacheProvider != null && layerStyles != null && layerStyles.Any())
            {
                await cacheProvider.Value.SetAsync(ContentCachedKey, layerStyles, TimeSpan.FromDays(90));
            }
        }

        public LayerStyle FindLayerStyle(string key)
        {
            // Returns the stored instance itself, or null for an unknown key; a null key throws
            // from ContainsKey.
            if (_layerStyleScheme.ContainsKey(key))
            {
                return _layerStyleScheme[key];
            }

            return null;
        }
    }
}
