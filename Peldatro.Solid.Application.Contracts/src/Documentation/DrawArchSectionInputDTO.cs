/*
 * Request for drawing an architectural section, also used for the enlarged stair section: typical
 * floors, camera boundary and scale. IsCopy starts as true, so a new instance asks for a copied
 * section unless the caller clears it.
 */
using System.Collections.Generic;
using Rhino.Geometry;

namespace Peldatro.Solid.Application.Contracts.Dtos.Documentation
{
    public class DrawArchSectionInputDTO
    {
        public List<long> TypicalFloorIds { get; set; }
        public Rectangle3d CameraBoundary { get; set; }

        /// <summary>
        /// 可视范围的比例，主要是对标注进行缩放，
        /// </summary>
        public int Scale { get; set; }
        /// <summary>
        /// 是否是复制剖面
        /// </summary>
        public bool IsCopy { get; set; } = true;
    }
}
