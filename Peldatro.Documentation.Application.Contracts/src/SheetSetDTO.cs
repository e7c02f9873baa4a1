using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Shared.Application.Contracts.Dtos;
using System;
using System.Collections.Generic;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    /// <summary>
    /// 图纸计算查询Dto
    /// </summary>
    public class SheetSetInitReqDTO
    {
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
    }

    /// <summary>
    /// 图纸计算查询请求
    /// </summary>
    public class SheetSetReqDTO
    {
        /// <summary>
        /// 图纸集类型
        /// </summary>
        public SheetSetType SheetSetType { get; set; }
    }
    /// <summary>
    /// A drawing set for one building, phase and discipline, carrying its subsets. SheetsCount is
    /// stored here rather than summed from SubSets, so it can differ from the subsets' own counts
    /// unless the service keeps them in step. IsComputed starts false until the subsets have been
    /// computed.
    /// </summary>
    public class SheetSetDTO
    {
        /// <summary>
        /// 图纸集Id
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// 图纸集名称
        /// </summary>

        public string Name { get; set; }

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
        /// <summary>
        /// 子集信息
        /// </summary>
        public List<SheetSubSetDTO> SubSets { get; set; }
        /// <summary>
        /// 楼栋信息
        /// </summary>
        public BuildingInfoDTO BuildingInfo { get; set; }
        /// <summary>
        /// 图纸数量
        /// </summary>
        public int SheetsCount { get; set; }
        /// <summary>
        /// 是否已经计算过图纸子集
        /// </summary>
        public bool IsComputed { get; set; } = false;
        /// <summary>
        /// 最后一次修改时间
        /// </summary>
        public DateTime? ModifyTime { get; set; }
    }
}
