/*
 * Response that pairs each sketch id with the list of Segment values produced for its opening
 * frame.
 */
using Peldatro.Geometry;
using System.Collections.Generic;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    public class OpeningFrameDrawOutputDTO
    {
        /// <summary>
        /// 开洞框响应
        /// </summary>
        public List<(long SketchId, List<Segment> Segment)> OpeningFrameDraws { get; set; }
    }
}
