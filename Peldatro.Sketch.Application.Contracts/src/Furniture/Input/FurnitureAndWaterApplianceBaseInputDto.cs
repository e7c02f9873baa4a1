/*
 * Abstract input base for kitchen, bath and furniture items. Subclasses supply Name, and all of
 * them share a placement Plane, a DeltaHeight value and a Body curve list that starts empty rather
 * than null.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input
{
    /// <summary>
    /// 厨卫
    /// </summary>
    [Serializable]
    public abstract class FurnitureAndWaterApplianceBaseInputDto : SketchBaseInputDto
    {
        /// <summary>
        /// 名称
        /// </summary>
        public abstract string Name { get; set; }


        public Plane Plane { get; set; }

        public int DeltaHeight { get; set; }


        /// <summary>
        /// 模型打底
        /// </summary>
        public List<Curve> Body { get; set; }=new List<Curve>();
    }
}
