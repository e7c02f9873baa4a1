using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Abstract.Enum;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 建筑典型层修改DTO
    /// </summary>
    public class TypicalFloorUpdationDto : TypicalFloorCreationDto
    {
        /// <summary>
        /// Id
        /// </summary>
        public long Id { get; set; }
    }
}
