using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 测算表房间面积分页查询
    /// </summary>
    public class RoomTypeSearchPagedDto : SearchPagedDto
    {
        /// <summary>
        /// 测算表id
        /// </summary>
        public long RoomMeasuresTableId { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
    }
}
