/*
 * Abstract audited output for a drawable shape: segments, object type, discipline and building id.
 * Its drag flags default to draggable and to not moving in local coordinates unless a subclass
 * overrides them.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Geometry;
using System.Collections.Generic;

namespace Peldatro.Shared.Application.Contracts.Dtos
{
    public abstract class ShapeOutputBaseDto : OutputBaseAuditDto, IShapeOutput
    {
        /// <summary>
        /// 几何模型图元列表
        /// </summary>
        public List<Segment> Segments { get; set; }

        /// <summary>
        /// 业务对象类型
        /// </summary>
        public PeldatroObjectType ObjectType { get; set; }

        /// <summary>
        /// 所属专业
        /// </summary>
        public Discipline Discipline { get; set; }

        /// <summary>
        /// 建筑编号
        /// </summary>
        public long BuildingId { get; set; }

        /// <summary>
        /// 是否可以拖动
        /// </summary>
        public virtual bool CanDrag => true;

        /// <summary>
        /// 拖动时是否是本地坐标系统，用于区分墙上的门窗和楼板上立管之类的
        /// </summary>
        public virtual bool MoveInLocal => false;

        /// <summary>
        /// Each concrete subclass must supply the matching IShapeInput for this output.
        /// </summary>
        public abstract IShapeInput GetShapeInput();

    }
}
