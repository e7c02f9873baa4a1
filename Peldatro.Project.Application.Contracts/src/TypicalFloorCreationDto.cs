using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Abstract.Enum;
using System;
using System.Collections.Generic;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 建筑典型层创建DTO
    /// </summary>
    public class TypicalFloorCreationDto : IInputDto
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public TypicalFloorType Type { get; set; }

        /// <summary>
        /// 层高
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// 物理层Id集合
        /// </summary>
        public List<long> PhysicalFloorIds { get; set; }
    }
}
