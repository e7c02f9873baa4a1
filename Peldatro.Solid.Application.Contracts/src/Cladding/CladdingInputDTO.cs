using System.Collections.Generic;

using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Geometry;
using Rhino.Geometry;

namespace Peldatro.Solid.Application.Contracts.Dtos.Cladding
{
    /// <summary>
    /// 面层表单输入DTO
    /// </summary>
    public class CladdingInputDTO : IShapeInput
    {
        /// <summary>
        /// 对象类型 面层
        /// </summary>
        public PeldatroObjectType ObjectType => PeldatroObjectType.Cladding;

        /// <summary>
        /// Id
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 短id
        /// </summary>
        public string ShortId => null;

        /// <summary>
        /// 对象展示名称
        /// </summary>
        public string DisplayName => "面层";

        /// <summary>
        /// 构件是否显示复制
        /// </summary>
        public bool IsDisplayCopy => false;

        /// <summary>
        /// 构件是否显示到楼层
        /// </summary>
        public bool IsDisplayCopyToFloor => false;

        /// <summary>
        /// 构件是否显示镜像
        /// </summary>
        public bool IsDisplayMirror => false;

        /// <summary>
        /// 构件绘制完毕
        /// </summary>
        public bool IsDrawn { get; set; }

        /// <summary>
        /// 专业
        /// </summary>
        public Discipline Discipline => Discipline.Architecture;

        /// <summary>
        /// 构件添加 默认True(构件为点式构件放置图框，执行AddDone来放置构件，为其他情况(如：体构件、线构件)则默认执行)
        /// </summary>
        public bool IsAdd => false;

        /// <summary>
        /// 是否为面构件
        /// </summary>
        public bool IsSurface => true;

        /// <summary>
        /// 形体集合
        /// </summary>
        public List<Brep> Body { get; set; }

        /// <summary>
        /// 物理楼层Id
        /// </summary>
        public long PhysicalFloorId { get; set; }

        /// <summary>
        /// 对应图标
        /// </summary>
        public byte[] Icon => Peldatro.Solid.Application.Contracts.Properties.Resources.ab_icon;

        /// <summary>
        /// 典型楼层Id
        /// </summary>
        public long TypicalFloorId { get; set; }
    }
}
