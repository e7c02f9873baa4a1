/*
 * Abstract input base for water appliances that adds cold-water, hot-water and drain node curve
 * lists to the shared fields. Unlike Body, these lists have no initializer and start as null.
 */
using System;
using System.Collections.Generic;
using Peldatro.Abstract;
using Rhino.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input
{
    /// <summary>
    /// 洁具
    /// </summary>
    [ObjectMenu("洁具", "WaterApplianceBaseInputDto",2,1)]
    [NotMenu(false)]
    [Serializable]
    public abstract class WaterApplianceBaseInputDto : FurnitureAndWaterApplianceBaseInputDto
    {
        public List<Curve> ColdWaterNode { get; set; }
        public List<Curve> HotWaterNode { get; set; }
        public List<Curve> DrainNode { get; set; }
    }
}
