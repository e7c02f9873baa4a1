/*
 * Abstract output base for furniture and water appliances that holds the name, the placement Plane
 * and the Body curves. Unlike the input base, Body has no initializer here and there is no
 * DeltaHeight.
 */
using System.Collections.Generic;
using Rhino.Geometry;
using Peldatro.Sketch.Application.Contracts.Dtos.Implement;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Output
{
    public abstract class FurnitureAndWaterApplianceBaseOutputDto : SketchBaseOutputDto
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// 位置信息
        /// </summary>
        public Plane Plane { get; set; }

        
        /// <summary>
        /// 模型打底
        /// </summary>
        public List<Curve> Body { get; set; }
    }
}
