/*
 * Input and output DTOs for a parapet. The input sets a 600 default height, does not take the
 * floor height by default, and shows a fixed exterior wall type. It converts into a
 * ParapetOutputDto through PeldatroAutoMapper. The output maps back to a ParapetInputDto for
 * GetShapeInput, so the two types convert into each other through the mapper.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Properties;
using System;
using System.Drawing;
using Peldatro.Common;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall
{
    [Serializable]
    public class ParapetInputDto: WallBaseInputDto
    {

        /// <summary>
        /// 图形图标
        /// </summary>
        public override byte[] Icon => Resources.Parapet;
        /// <summary>
        /// 对应的模块枚举
        /// </summary>
        public override PeldatroObjectType ObjectType => PeldatroObjectType.Parapet;

        /// <inheritdoc/>
        public override string DisplayName => "矮墙";

        /// <inheritdoc/>
        public override Discipline Discipline => Discipline.Architecture;

        [Field(Label = "高度",
            DefaultValue = "600",
            PropertyWindowGroup = PropertyWindowGroup.Basic)]
        public override int Height { get; set; }

        /// <summary>
        /// This defaults to false, unlike the shear wall and partition wall inputs, so a parapet
        /// keeps its own 600 height instead of the floor height.
        /// </summary>
        [Field(Label = "默认层高",
            AllowInput = true,
            DefaultValue = "false",
            PropertyWindowGroup = PropertyWindowGroup.Basic)]
        public override bool IsDefaultHeight { get; set; }

        /// <summary>
        /// The wall type is read-only and fixed to the exterior value; the output side records
        /// exterior status through the inherited IsExterior flag instead.
        /// </summary>
        [Field(Label = "内外墙类型",
            DefaultValue = "外墙",
            ReadOnly = true,
            GroupName = "基本")]
        public string WallType { get; set; } = "外墙";

        /// <summary>
        /// 根据输入对象生成输出对象
        /// </summary>
        /// <returns></returns>
        public override WallBaseOutputDto GetWallBaseOutput()
        {
            return PeldatroAutoMapper.MapTo<ParapetInputDto, ParapetOutputDto>(this);
        }
    }

    /// <summary>
    /// 矮墙输出对象
    /// </summary>
    public class ParapetOutputDto : NoBearingWallOutputDTO
    {
        /// <inheritdoc/>
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<ParapetOutputDto, ParapetInputDto>(this);
        }
    }
}
