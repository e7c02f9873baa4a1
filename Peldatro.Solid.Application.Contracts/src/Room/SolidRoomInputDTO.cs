/*
 * Room input that adds the room contours and a flag telling whether the room is exterior.
 */
using Rhino.Geometry;
using System.Collections.Generic;

namespace Peldatro.Solid.Application.Contracts.Dtos.Room
{
    public class SolidRoomInputDTO : SolidRoomBaseInputDTO
    {
        //这个房间所在标准层的房间轮廓只用于计算室内装饰
        public List<Curve> InnerContours { get; set; }

        public bool IsExterior { get; set; }
    }
}
