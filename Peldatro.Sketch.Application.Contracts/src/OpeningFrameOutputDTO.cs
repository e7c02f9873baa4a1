/*
 * Holds an opening frame as returned for display, including its bodies, its nested side-hung and
 * sliding opening outputs and their index lists. It converts back to an editable
 * OpeningFrameInputDTO through the mapper.
 */
using System;
using System.Collections.Generic;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Rhino.Geometry;
using Peldatro.Abstract;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    public class OpeningFrameOutputDTO : SketchBaseOutputDto
    {
        public bool IsNew { get; set; }
        /// <summary>
        /// Opening frames report that they cannot be dragged; the property is virtual, so a subtype
        /// may differ.
        /// </summary>
        public virtual bool CanDrag => false;
        public string SerialNumber { get; set; }
        public int Index { get; set; }
        /// <summary>
        /// 应用对象Id
        /// </summary>
        public long RefObjectId { get; set; }
        /// <summary>
        /// 应用类别
        /// </summary>
        public PeldatroObjectType RefObjectType { get; set; }
        /// <summary>
        /// 防火等级类型名称
        /// </summary>
        public string FireRatingTypeName { get; set; }
        /// <summary>
        /// 材质类型
        /// </summary>
        public string MaterialName { get; set; }
        public int FrameWidth { get; set; }
        public long RefCount { get; set; }
        public Brep OriginalBody { get; set; }
        public Brep SplitBody { get; set; }
        public List<SideOpenOutputDTO> SideOpens { get; set; }
        public List<SlideOpenOutputDTO> SlideOpens { get; set; }
        public List<int> SideOpenIndexes { get; set; }
        public List<int> SlideOpenIndexes { get; set; }
        public int Height { get; set; }
        public Curve BaseCurve { get; set; }
        public Plane Plane { get; set; }

        public override IShapeInput GetShapeInput()
        {
            // Values are transferred by the mapper's rules. The nested opening lists here hold
            // output types, while the input holds input types plus an extra FullOpens list, so how
            // those lists carry over depends on the mapper.
            return this.PeldatroMapTo<OpeningFrameInputDTO>();
        }
    }
}
