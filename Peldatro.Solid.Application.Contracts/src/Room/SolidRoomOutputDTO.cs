/*
 * Output data for a room solid; like the other solid outputs here, it gives null as its shape
 * input.
 */
using Peldatro.Abstract;
using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Solid.Application.Contracts.Dtos.Room
{
    /// <summary>
    /// 房间实体
    /// </summary>
    public class SolidRoomOutputDTO : SolidBaseOutputDto
    {
        public override IShapeInput GetShapeInput()
        {
            return null;
        }
    }
}
