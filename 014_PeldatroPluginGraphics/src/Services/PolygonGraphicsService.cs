using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.Section;

namespace Peldatro.Plugin.Graphics
{
    /// <summary>
    /// The polygon cross sections kept by the sketch service.
    /// </summary>
    public static class PolygonGraphicsService
    {
        /// <summary>
        /// The section of that name, or the first one for an empty name; null when the service has
        /// none.
        /// </summary>
        public static async Task<PolygonSectionDTO> GetDefault(string name)
        {
            var sections = await PeldatroClientCommunication.HttpGetAsync<List<PolygonSectionDTO>>("/sketch/polygonsections");
            return string.IsNullOrEmpty(name) ? sections?.FirstOrDefault() : sections?.FirstOrDefault(s => s.Name == name);
        }
    }
}
