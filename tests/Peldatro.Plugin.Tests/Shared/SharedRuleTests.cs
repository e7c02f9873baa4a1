/*
 * Checks conversion of a LayerStyle to a segment style, the ToName extension on enum and non-enum
 * values, and RoomMaterialsTable reading through an ICacheProvider. MemoryCache keeps values in a
 * dictionary and answers a missing key with null, so lookups for materials never stored come back
 * null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Infra.Caching;
using Peldatro.Infra.Caching.Core;
using Peldatro.Shared.Application.Contracts.LayerStyleCfg;
using Peldatro.Shared.Application.Contracts.Material;
using Xunit;

namespace Peldatro.Plugin.Tests.Shared
{
    public class SharedRuleTests
    {
        private class MemoryCache : ICacheProvider
        {
            public readonly Dictionary<string, object> Values = new Dictionary<string, object>();

            public Task<CacheValue<T>> GetAsync<T>(string key)
            {
                // A missing key gives a null CacheValue rather than an empty one, and a stored
                // value is cast to the requested type.
                return Task.FromResult(Values.TryGetValue(key, out var value) ? new CacheValue<T>((T)value) : null);
            }

            public Task SetAsync<T>(string key, T value, TimeSpan expiration)
            {
                // The expiration is ignored, so a value stays until it is overwritten.
                Values[key] = value;
                return Task.CompletedTask;
            }
        }

        [Fact]
        public void Layer_style_reads_each_colour_form_and_splits_its_viewports()
        {
            var style = new LayerStyle
            {
                LayerName = "墙",
                LayerColor = "rgba(10,20,30,255)",
                PlotLineColor = "#FF800080",
                ViewPortType = ViewPortType.Sketch | ViewPortType.Documentation
            }.ToSegmentStyle();
            // The rgba form is read as red, green, blue, alpha. The eight-digit hex is read as
            // red, green, blue, alpha too, so FF800080 gives red FF, green 80, blue 00 and alpha
            // 80.
            Assert.Equal(Color.FromArgb(255, 10, 20, 30).ToArgb(), style.Layer.Color.ToArgb());
            Assert.Equal(Color.FromArgb(0x80, 0xFF, 0x80, 0x00).ToArgb(), style.Layer.PlotColor.ToArgb());
            // The combined flags split into one name per flag set.
            Assert.Equal(new[] { "图纸", "草图" }, style.ViewPortTypeNames);

            // Six-digit hex has no alpha and comes out opaque. A colour given by name is refused
            // with ArgumentException.
            var hex = new LayerStyle { LayerName = "墙", LayerColor = "#FF8000", PlotLineColor = "#000000" }.ToSegmentStyle();
            Assert.Equal(Color.FromArgb(255, 128, 0).ToArgb(), hex.Layer.Color.ToArgb());
            Assert.Throws<ArgumentException>(() => new LayerStyle { LayerName = "墙", LayerColor = "red", PlotLineColor = "#000000" }.ToSegmentStyle());
        }

        [Fact]
        public void Named_extension_gives_the_display_text_of_a_defined_member_only()
        {
            Assert.Equal("建筑", Discipline.Architecture.ToName());
            // An undefined enum value and a value that is not an enum both give an empty string.
            Assert.Equal(string.Empty, ((Discipline)42).ToName());
            Assert.Equal(string.Empty, "text".ToName());
        }

        [Fact]
        public async Task Material_table_loads_from_the_cache_provider_handed_in()
        {
            var cache = new MemoryCache();
            var provider = new Lazy<ICacheProvider>(() => cache);
            var table = new RoomMaterialsTable(provider, 7);
            // Saving only writes to the cache, so the table finds nothing until LoadCacheAsync
            // reads it back.
            await table.SaveRoomMaterialsTableCacheAsync(new List<RoomTypeMaterials> { new RoomTypeMaterials { Id = 3, Name = "卧室", MasonryMaterialId = 42 } });
            // The masonry material is cached under its id, 42. No wall cladding entry is stored,
            // so that lookup below returns null.
            cache.Values["MasonryMaterial:42"] = new RoomMasonryMaterial();

            Assert.Null(table.FindRoomTypeMaterials(3));
            await table.LoadCacheAsync();
            var bedroom = table.FindRoomTypeMaterials(3);
            Assert.Equal("卧室", bedroom.Name);
            Assert.NotNull(await bedroom.FindRoomMasonryMaterialAsync());
            Assert.Null(await bedroom.FindWallCladdingMaterialAsync());
        }
    }
}
