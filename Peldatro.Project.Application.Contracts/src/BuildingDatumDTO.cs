using System;
using System.Collections.Generic;
using Peldatro.Abstract.Enum;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 建筑分类汇总值
    /// </summary>
    public class BuildingDatumDTO
    {
        /// <summary>
        /// 主键 
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 建筑分类工料汇总Id
        /// </summary>
        public long SummmaryId { get; set; }

        /// <summary>
        /// 专业类型
        /// </summary>
        public Discipline Discipline { get; set; }

        /// <summary>
        /// 工程量名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 工程量值 
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// 是否只读
        /// </summary>
        public bool IsReadOnly { get; set; } = false;

        /// <summary>
        /// 显示顺序
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// 分部工料
        /// </summary>
        public List<BuildingDatumDTO> Children { get; set; }

        /// <summary>
        /// 创建时间 
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 修改时间 
        /// </summary>
        public DateTime? ModifyTime { get; set; }
    }
}
