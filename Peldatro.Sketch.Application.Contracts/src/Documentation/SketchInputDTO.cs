using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Rhino.Geometry;
using System.Collections.Generic;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Documentation
{
    /// <summary>
    /// 平面图输入DTO
    /// </summary>
    public class FloorPlanInputDTO
    {
        /// <summary>
        /// 轮廓线框
        /// </summary>
        public Rectangle3d Rec { get; set; }

        /// <summary>
        /// 标准层Id
        /// </summary>
        public long TypicalFloorId { get; set; }

        /// <summary>
        /// 比例尺
        /// </summary>
        public int Scale { get; set; }

        /// <summary>
        /// 设计阶段
        /// </summary>
        public DesignPhase DesignPhase { get; set; }
    }

    /// <summary>
    /// 立面图输入
    /// </summary>
    public class ArchElevationInputDTO
    {
        /// <summary>
        /// 轮廓线框
        /// </summary>
        public Rectangle3d Rec { get; set; }

        /// <summary>
        /// 关联的标准层Ids
        /// </summary>
        public List<long> TypicalFloorIds { get; set; }

        /// <summary>
        /// 比例尺
        /// </summary>
        public int Scale { get; set; }

        /// <summary>
        /// 设计阶段
        /// </summary>
        public DesignPhase DesignPhase { get; set; }
    }

    /// <summary>
    /// 楼梯详图 - 平面图输入DTO
    /// </summary>
    public class EnlargedStairPlanInputDTO
    {
        /// <summary>
        /// 轮廓线框
        /// </summary>
        public Rectangle3d Rec { get; set; }

        /// <summary>
        /// 当前标准层
        /// </summary>
        public long CurTypicalFloorId { get; set; }

        /// <summary>
        /// 下一标准层
        /// </summary>
        public long BelowTypicalFloorId { get; set; }

        /// <summary>
        /// 比例尺
        /// </summary>
        public int Scale { get; set; }

        /// <summary>
        /// 设计阶段
        /// </summary>
        public DesignPhase DesignPhase { get; set; }
    }

    /// <summary>
    /// 楼梯详图 - 剖面图输入DTO
    /// </summary>
    public class EnlargedStairSectionInputDTO
    {
        /// <summary>
        /// 轮廓线框
        /// </summary>
        public Rectangle3d Rec { get; set; }

        /// <summary>
        /// 比例尺
        /// </summary>
        public int Scale { get; set; }

        /// <summary>
        /// 标准层
        /// </summary>
        public List<long> TypicalFloorIds { get; set; }

        /// <summary>
        /// 备注信息
        /// </summary>
        public string Msg { get; set; }

        /// <summary>
        /// 设计阶段
        /// </summary>
        public DesignPhase DesignPhase { get; set; }
    }
}
