/*
 * Request for drawing opening frames. It carries a building id, a Rhino camera plane and a list of
 * (SketchId, Type) requests. The list is a public field created empty, so callers can add requests
 * without allocating it first.
 */
using Peldatro.Abstract.Enum;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    [Serializable]
    public class OpeningFrameDrawInputDTO
    {
        /// <summary>
        /// 建筑id
        /// </summary>
        public long BuildingId { get; set; }
        /// <summary>
        /// 相机平面
        /// </summary>
        public Plane CameraPlane { get; set; }
        /// <summary>
        /// 开洞框请求
        /// </summary>
        public List<(long SketchId, PeldatroObjectType Type)> OpeningFrameDrawReqs= new List<(long SketchId, PeldatroObjectType Type)>();
    }
}
