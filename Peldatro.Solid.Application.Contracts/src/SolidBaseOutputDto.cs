using System;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Shared.Application.Contracts.Dtos;
using Rhino.Geometry;
using System.Collections.Generic;

namespace Peldatro.Solid.Application.Contracts.Dtos
{
    /// <summary>
    /// Base for solid outputs. CanDrag is fixed to false, so no solid can be dragged unless a
    /// subclass overrides it again. Body can hold several Breps for one solid.
    /// </summary>
    [Serializable]
    public abstract class SolidBaseOutputDto : ShapeOutputBaseDto, ISolid
    {
        /// <summary>
        /// 类型,用于对象选择的类型获取
        /// </summary>
        public PeldatroObjectType SketchType { get; set; }

        /// <summary>
        /// 能否拖动
        /// </summary>
        public override bool CanDrag => false;

        /// <summary>
        /// 标准层Id
        /// </summary>
        public long TypicalFloorId { get; set; }
        /// <summary>
        /// 物理楼层id
        /// </summary>
        public long PhysicalFloorId { get; set; }
        /// <summary>
        /// 物理楼层名称
        /// </summary>
        public string PhysicalFloorName { get; set; }
        /// <summary>
        /// 草图Id
        /// </summary>
        public long SketchId { get; set; }
        /// <summary>
        /// 实体环境
        /// </summary>
        public List<Brep> Body { get; set; }
    }
}
