/*
 * Drafting service contract whose calls are each exposed as an RPC POST route through PeldatroRpc.
 * Every call returns the drawn Segment list for the requested view.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Peldatro.Abstract;
using Peldatro.Geometry;
using Peldatro.Solid.Application.Contracts.Dtos.Documentation;

namespace Peldatro.Solid.Application.Contracts.Services
{
    /// <summary>
    /// 绘图的Service，迁移至Solid服务是因为需要绘图建筑实体和方块
    /// </summary>
    public interface ISolidDrafter
    {
        /// <summary>
        /// Draws the plan of one typical floor inside the camera boundary.
        /// </summary>
        [PeldatroRpc(Route = "/solid/drafter/drawarchfloorplan", Method = "post")]
        Task<List<Segment>> DrawArchFloorPlanAsync(DrawArchFloorPlanInputDTO drawArchFloorPlanInputDTO);
        /// <summary>
        /// Draws a section; the same input type also serves DrawArchEnlargedStairSectionAsync on
        /// its own route.
        /// </summary>
        [PeldatroRpc(Route = "/solid/drafter/drawarchsection", Method = "post")]
        Task<List<Segment>> DrawArchSectionAsync(DrawArchSectionInputDTO drawArchSectionInputDTO);
        /// <summary>
        /// Draws an elevation across the listed typical floors.
        /// </summary>
        [PeldatroRpc(Route = "/solid/drafter/drawarchelevation", Method = "post")]
        Task<List<Segment>> DrawArchElevationAsync(DrawArchElevationInputDTO drawArchElevationInputDTO);
        /// <summary>
        /// Cut-wall drawing; IsVertical in the input chooses whether elevations are traversed.
        /// </summary>
        [PeldatroRpc(Route = "/solid/drafter/cutwall", Method = "post")]
        Task<List<Segment>> CutWallAsync(CutWallInputDTO cutWallInputDTO);
        /// <summary>
        /// 绘制剖面大样图
        /// </summary>
        /// <param name="drawArchSectionInputDTO"></param>
        /// <returns></returns>
        [PeldatroRpc(Route = "/solid/drafter/drawArchEnlargedStairSection", Method = "post")]
        Task<List<Segment>> DrawArchEnlargedStairSectionAsync(DrawArchSectionInputDTO drawArchSectionInputDTO);
    }
}
