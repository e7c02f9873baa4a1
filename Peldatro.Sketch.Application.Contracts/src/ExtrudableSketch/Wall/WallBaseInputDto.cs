/*
 * Abstract base input for the wall types. It holds the axis curve, both border curves, the left
 * and right widths (100 each by default) and the material name. Each subclass implements
 * GetWallBaseOutput to produce its own output type. Copy extends the sketch copy so that a
 * transformed wall keeps its widths on the correct sides and gets a straight axis between rounded
 * endpoints.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Geometry;
using Peldatro.Project.Application.Contracts.Dtos;
using Peldatro.Shared.Application.Contracts.Dtos;
using Rhino.Geometry;
using System;
using Peldatro.Common;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall
{
    [Serializable]
    public abstract class WallBaseInputDto : ExtrudableSketchBaseInputDTO
    {
        /// <summary>
        /// 左宽
        /// </summary>
        [Field(AllowInput = true, Options = new object[] { "0", "100", "50", "200" }, Label = "左宽",
            PropertyWindowGroup = PropertyWindowGroup.Basic)]
        public int LeftWidth { get; set; } = 100;

        /// <summary>
        /// 右宽
        /// </summary>
        [Field(AllowInput = true, Options = new object[] { "0", "100", "50", "200" }, Label = "右宽",
            PropertyWindowGroup = PropertyWindowGroup.Basic)]
        public int RightWidth { get; set; } = 100;

        /// <summary>
        /// 离地高度
        /// </summary>
        [Field(Label = "离地高度", AllowInput = true,
            PropertyWindowGroup = PropertyWindowGroup.Basic,
            SortNo = 9, GroupSortNo = 1)]
        public override int BottomHeight { get; set; } = -50;

        /// <summary>
        /// 根据输入对象生成输出对象
        /// </summary>
        /// <returns></returns>
        public abstract WallBaseOutputDto GetWallBaseOutput();

        /// <summary>
        /// 中轴
        /// </summary>
        public Curve BaseCurve { get; set; }
        /// <summary>
        /// 左边界
        /// </summary>
        public Curve LeftBorder { get; set; }

        /// <summary>
        /// 右边界
        /// </summary>
        public Curve RightBorder { get; set; }

        /// <summary>
        /// 标准平面
        /// </summary>
        public Plane Plane { get; set; }

        /// <summary>
        /// 材质名
        /// </summary>
        [Field(Label = "材料", ReadOnly = true, GroupName = "技术措施", GroupSortNo = 5)]
        public string MaterialName { get; set; }

        /// <inheritdoc/>
        public override SketchBaseInputDto Copy(Transform xform, bool isMirror)
        {
            // base.Copy produces the transformed copy; the steps below adjust that copy, not this
            // instance.
            WallBaseInputDto inputDto = base.Copy(xform, isMirror) as WallBaseInputDto;
            // A mirror reverses which side of the axis is left, so the widths swap. For example,
            // Left 100 and Right 200 become Left 200 and Right 100.
            if (isMirror)
            {
                var tmp = inputDto.RightWidth;
                inputDto.RightWidth = inputDto.LeftWidth;
                inputDto.LeftWidth = tmp;
            }
            // The axis is rebuilt as a LineCurve from only its start and end points after
            // Round(0), so a curved axis becomes a straight segment. LeftBorder and RightBorder
            // are not rebuilt here.
            inputDto.BaseCurve = new LineCurve(inputDto.BaseCurve.PointAtStart.Round(0), inputDto.BaseCurve.PointAtEnd.Round(0));

            return inputDto;
        }
    }
}
