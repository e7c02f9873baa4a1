/*
 * Abstract output base for water appliances that adds cold-water, hot-water and drain node curve
 * lists. None of the three lists has an initializer.
 */
using System.Collections.Generic;
using Rhino.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Output
{
    /// <summary>
    /// 洁具
    /// </summary>
    public abstract class WaterApplianceBaseOutputDto : FurnitureAndWaterApplianceBaseOutputDto
    {
        public List<Curve> ColdWaterNode { get; set; }
        public List<Curve> HotWaterNode { get; set; }
        public List<Curve> DrainNode { get; set; }
    }
}
