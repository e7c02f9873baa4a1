using Rhino.Geometry;
using System.Collections.Generic;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall
{
    /// <summary>
    /// 非承重墙输出
    /// </summary>
    public abstract class NoBearingWallOutputDTO: WallBaseOutputDto
    {
        /// <summary>
        /// 是否外墙
        /// </summary>
        public bool IsExterior { get; set; }

        /// <summary>
        /// 所属房间对象列表
        /// </summary>
        public List<long> RelativeRoomIds { get; set; }
    }
}
