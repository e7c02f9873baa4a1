/*
 * Request for the cut-wall drawing call: a camera rectangle, the typical floors to include,
 * whether to go through elevations, and a drawing scale.
 */
using System.Collections.Generic;
using Rhino.Geometry;

namespace Peldatro.Solid.Application.Contracts.Dtos.Documentation
{
    public class CutWallInputDTO
    {
        public  Rectangle3d Camera { get; set; }
        public List<long> TypicalFloorIds { get; set; }

        /// <summary>
        /// 是否遍历立面
        /// </summary>
        public bool IsVertical { get; set; }
        public int Scale { get; set; }
    }
}
