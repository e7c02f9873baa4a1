using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 建筑物类型设置功能房间子类
    /// </summary>
    public class BuildingTypeSetRoomCategoryDto: IDto
    {
        /// <summary>
        /// 建筑物类型Id
        /// </summary>
        public long BuildingTypeId { get; set; }
        /// <summary>
        /// 功能房间子类Id集合
        /// </summary>
        public long[] RoomCategoryIds { get; set; }
    }
}
