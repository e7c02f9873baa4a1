/*
 * Defines the editable input for an opening frame as shown in the property window: fixed type
 * metadata, labelled fields, geometry, and the nested side-hung, sliding and full opening lists.
 * SplitEditButton binds to EditOpen by name. EditOpen reloads the saved frame from the server,
 * overlays the fire rating, material and reference object from this input, and raises the property
 * window event with that result.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Properties;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using Peldatro.Sketch.Application.Contracts.Dtos.OpeningFrame;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    [Serializable]
    public class OpeningFrameInputDTO : SketchBaseInputDto
    {
        public override string DisplayName => "门窗框架";
        public override Discipline Discipline => Discipline.Architecture;
        public override PeldatroObjectType ObjectType => PeldatroObjectType.OpeningFrame;
        /// <summary>
        /// Unlike the base default of false, opening frames may extend up or down through floors.
        /// </summary>
        public override bool IsExtend => true;
        /// <summary>
        /// 框架宽度
        /// </summary>
        public int FrameWidth { get; set; }
        /// <summary>
        /// 编号
        /// </summary>
        [Field(Label = "编号", AllowInput = false, ReadOnly = true, SortNo = 2)]
        public string SerialNumber { get; set; }
        /// <summary>
        /// 顺序号
        /// </summary>
        public int Index { get; set; }
        public bool IsBatchUpdate { get; set; }
        /// <summary>
        /// 应用对象Id
        /// </summary>
        public long RefObjectId { get; set; }
        /// <summary>
        /// 应用类别
        /// </summary>
        public PeldatroObjectType RefObjectType { get; set; }
        /// <summary>
        /// 应用数量
        /// </summary>
        [Field(Label = "应用数量", AllowInput = false, ReadOnly = true, SortNo = 3)]
        public long RefCount { get; set; }
        /// <summary>
        /// View
        /// </summary>
        public void EditOpen()
        {
            // Fetches by this input's Id, so Id must already refer to a saved frame; the server
            // copy supplies every value not overwritten below.
            var result = PeldatroClientCommunication.HttpGet<OpeningFrameOutputDTO>(
                $"/sketch/openingframeget?id={Id}");
            result.FireRatingTypeName = FireRatingTypeName;
            // A null material name is passed on as an empty string, while a null fire rating name
            // passes through unchanged.
            result.MaterialName = MaterialName ?? "";
            result.RefObjectId= RefObjectId;
            Peldatro.Abstract.Events.TriggerShapePropertyWindowEvent("EditOpen", result);
        }
        /// <summary>
        /// 防火等级类型名称
        /// </summary>
        [Field(Label = "防火等级", AllowInput = true, ReadOnly = false, PropertyWindowGroup = PropertyWindowGroup.Other, SortNo = 5)]
        public string FireRatingTypeName { get; set; }
        /// <summary>
        /// 材质类型
        /// </summary>
        [Field(Label = "材质类型", AllowInput = true, ReadOnly = false, PropertyWindowGroup = PropertyWindowGroup.Other, SortNo = 6)]
        public string MaterialName { get; set; }
        public Brep OriginalBody { get; set; }
        public Brep SplitBody { get; set; }
        public List<SideOpenInputDTO> SideOpens { get; set; }
        public List<SlideOpenInputDTO> SlideOpens { get; set; }
        public List<FullOpenDTO> FullOpens { get; set; }
        public int Height { get; set; }
        public Curve BaseCurve { get; set; }
        public Plane Plane { get; set; }

        /// <summary>
        /// BindMethodName must match the EditOpen method name exactly, so renaming either one
        /// breaks the binding. SortNo 4 places the button between the reference count (3) and the
        /// fire rating (5).
        /// </summary>
        public FieldButton SplitEditButton { get; set; } = new FieldButton()
        {
            ButtonName = "查看",
            BindMethodName = "EditOpen",
            IsUpdateInput = false,
            PropertyWindowGroup = PropertyWindowGroup.Basic,
            ButtonLabel = "应用位置",SortNo=4
        };
    }
}
