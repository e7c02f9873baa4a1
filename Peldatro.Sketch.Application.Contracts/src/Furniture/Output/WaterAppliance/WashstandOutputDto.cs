/*
 * Output for a washstand that describes a countertop holding one or more basins of a shared length
 * and width. It also carries the supply height, the cold-water horizontal deviation, and the
 * hot-water and drain distances from the wall. GetShapeInput maps all of these into a
 * WashstandInputDto.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Output.WaterAppliance
{
    public class WashstandOutputDto : WaterApplianceBaseOutputDto
    {
        public int CountertopLength { get; set; }
        
        public int CountertopWidth { get; set; }

        /// <summary>
        /// The basin count sits beside a single BasinsLength and BasinsWidth, so every basin shares
        /// one size.
        /// </summary>
        public int BasinsCount { get; set; }
        
        public int BasinsLength { get; set; }
        
        public int BasinsWidth { get; set; }
        
        public int SupplyHeight { get; set; }
        
        /// <summary>
        /// 冷水水平偏移
        /// </summary>
        public int ColdHorizontalDeviation { get; set; }

        /// <summary>
        /// 热水距墙距离
        /// </summary>
        public int HotDistanceFromWall { get; set; }
        /// <summary>
        /// 排水距墙距离
        /// </summary>
        public int DrainDistanceFromWall { get; set; }
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<WashstandOutputDto, WashstandInputDto>(this);
        }
    }
}
