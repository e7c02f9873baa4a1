/*
 * Output data for an interior finish solid; it returns null for shape input.
 */
using Peldatro.Abstract;
using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Solid.Application.Contracts.Dtos.Room
{
    /// <summary>
    /// 室内面层(比如地砖)
    /// </summary>
    public class SolidFloorRoomOutputDTO : SolidBaseOutputDto
    {
        public override IShapeInput GetShapeInput()
        {
            return null;
        }
    }
}
