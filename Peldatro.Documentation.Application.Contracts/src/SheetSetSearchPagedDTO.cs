using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    /// <summary>
    /// 分页搜索Dto
    /// </summary>
    public class SheetSetSearchPagedDTO : SearchPagedDto
    {
        /// <summary>
        /// 用户Id
        /// </summary>
        public long UserId { get; set; }
        /// <summary>
        /// 项目Id
        /// </summary>
        public long ProjectId { get; set; }
        /// <summary>
        /// 楼栋Id
        /// </summary>
        public long BuildingId { get; set; }
        /// <summary>
        /// 图套名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 阶段
        /// <para>0-未知
        /// 1-概念方案
        /// 2-扩初设计
        /// 3-施工图设计</para>
        /// 4-竣工图
        /// 5-归档附图
        /// </summary>
        public DesignPhase Phase { get; set; }
        /// <summary>
        /// 专业
        /// <para>0-未知</para>
        /// <para>1-土建</para>
        /// <para>2-幕墙</para>
        /// <para>3-铝模</para>
        /// <para>4-机电-电气</para>
        /// <para>5-机电-暖通</para>
        /// <para>6-机电-给排水</para>
        /// <para>7-机电-燃气</para>
        /// <para>8-景观</para>
        /// </summary>
        public Discipline Discipline { get; set; }
    }
}
