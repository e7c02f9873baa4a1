using Peldatro.Abstract;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Abstract.Enum;
using System;
using System.Collections.Generic;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 建筑典型层
    /// </summary>
    public class TypicalFloorsDto : OutputDto
    {
        

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 所属建筑
        /// </summary>
        public string BuildingName { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public TypicalFloorType Type { get; set; }
        /// <summary>
        /// 类型名称
        /// </summary>
        public string TypicalFloorTypeName => Type.ToName();

        /// <summary>
        /// 基础标高(起点)
        /// </summary>
        public int Elevation { get; set; }

        /// <summary>
        /// 层高
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// 排序位置
        /// </summary>
        public int? Number { get; set; }

        /// <summary>
        /// 建筑Id
        /// </summary>
        public long BuildingId { get; set; }

        /// <summary>
        /// 层数
        /// </summary>
        public int NumberOfFloor { get; set; }

        /// <summary>
        /// 物理层 
        /// </summary>
        public List<PhysicalFloorsDto> PhysicalFloors { get; set; }
    }
}
