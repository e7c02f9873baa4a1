using Peldatro.Abstract;
using Peldatro.Geometry;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.Documentation;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Peldatro.Sketch.Application.Contracts.Services
{
    /// <summary>
    /// 绘图机器
    /// </summary>
    public interface ISketchDrafter
    {
        /// <summary>
        /// 绘制结构楼层平面图
        /// </summary>
        /// <param name="floorPlanInputDTO"></param>
        /// <returns></returns>
        [PeldatroRpc(Route = "/sketch/drafter/stru", Method = "post")]
        Task<List<Segment>> DrawStruFloorPlanAsync(FloorPlanInputDTO floorPlanInputDTO);

        /// <summary>
        /// 绘制建筑楼层平面图
        /// </summary>
        /// <param name="floorPlanInputDTO"></param>
        /// <returns></returns>
        [PeldatroRpc(Route = "/sketch/drafter/arch", Method = "post")]
        Task<List<Segment>> DrawArchFloorPlanAsync(FloorPlanInputDTO floorPlanInputDTO);

        /// <summary>
        /// 绘制砌体图
        /// </summary>
        /// <param name="floorPlanInputDTO"></param>
        /// <returns></returns>
        [PeldatroRpc(Route = "/sketch/drafter/masonry", Method = "post")]
        Task<List<Segment>> DrawMasonryPlanAsync(FloorPlanInputDTO floorPlanInputDTO);

        /// <summary>
        /// 绘制开洞大样图
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [PeldatroRpc(Route = "/sketch/drafter/drawframe", Method = "post")]
        Task<OpeningFrameDrawOutputDTO> DrawOpeningFrameAsync(OpeningFrameDrawInputDTO input);

        /// <summary>
        /// 绘制建筑立面图
        /// </summary>
        /// <param name="archElevationInput"></param>
        /// <returns></returns>
        [PeldatroRpc(Route = "/sketch/drafter/elevation", Method = "post")]
        Task<List<Segment>> DrawArchElevationAsync(ArchElevationInputDTO archElevationInput);

        /// <summary>
        /// 绘制建筑剖面图
        /// </summary>
        /// <param name="archElevationInput"></param>
        /// <returns></returns>
        [PeldatroRpc(Route = "/sketch/drafter/section", Method = "post")]
        Task<List<Segment>> DrawArchSectionAsync(ArchElevationInputDTO archElevationInput);

        /// <summary>
        /// 绘制楼梯详图平面图
        /// </summary>
        /// <param name="enlargedStairPlanInputDTO"></param>
        /// <returns></returns>
        [PeldatroRpc(Route = "/sketch/drafter/stairEnlargedPlan", Method = "post")]
        Task<List<Segment>> DrawStairEnlargedPlanAsync(EnlargedStairPlanInputDTO enlargedStairPlanInputDTO);

        /// <summary>
        /// 绘制楼梯详图剖面图
        /// </summary>
        /// <param name="enlargedStairPlanInputDTO"></param>
        /// <returns></returns>
        [PeldatroRpc(Route = "/sketch/drafter/stairEnlargedSection", Method = "post")]
        Task<List<Segment>> DrawStairEnlargedSectionAsync(EnlargedStairSectionInputDTO enlargedStairPlanInputDTO);
    }
}
