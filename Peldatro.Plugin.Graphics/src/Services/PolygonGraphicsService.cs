using System.Threading.Tasks;
using Peldatro.Plugin.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.Section;
using Rhino.Geometry;

namespace Peldatro.Plugin.Graphics
{
    /// <summary>
    /// The polygon cross sections kept by the sketch service.
    /// </summary>
    public static class PolygonGraphicsService
    {
        /// <summary>
        /// A new section of that name for the open building, not yet saved (Id 0, so the PUT of
        /// "/sketch/polygonsection" adds it): its profile is a 100 by 100 square about the origin,
        /// for the user to reshape in the edit view.
        /// </summary>
        public static Task<PolygonSectionDTO> GetDefault(string name)
        {
            var square = new Polyline(new[] { new Point3d(-50, -50, 0), new Point3d(50, -50, 0), new Point3d(50, 50, 0), new Point3d(-50, 50, 0), new Point3d(-50, -50, 0) });
            return Task.FromResult(new PolygonSectionDTO
            {
                Name = name,
                BuildingId = UserLogInfos.GetInfos().BuildingId,
                Profile = square.ToPolylineCurve()
            });
        }
    }
}
