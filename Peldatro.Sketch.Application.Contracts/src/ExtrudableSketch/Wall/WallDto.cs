/*
 * Input and output DTOs for a partition wall. The input handles height like the shear wall input:
 * changing HeightOption runs SetDefaultHeight. For the floor-height option, that method takes a
 * height from the fetched floor list and reports whether Height changed. GetHeightAttribute locks
 * the Height field while IsDefaultHeight is set. The output derives HeightOption from
 * IsDefaultHeight, and PeldatroAutoMapper converts in both directions.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Project.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Peldatro.Common;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall
{
    [Serializable]
    public class WallInputDto: WallBaseInputDto
    {

        /// <summary>
        /// 对应的模块枚举
        /// </summary>
        public override PeldatroObjectType ObjectType => PeldatroObjectType.Wall;
        /// <inheritdoc/>
        public override Discipline Discipline => Discipline.Architecture;

        /// <inheritdoc/>
        public override string DisplayName => "建筑隔墙";

        /// <summary>
        /// 根据输入对象生成输出对象
        /// </summary>
        /// <returns></returns>
        public override WallBaseOutputDto GetWallBaseOutput()
        {
            return PeldatroAutoMapper.MapTo<WallInputDto, WallOutputDto>(this);
        }

        [Field(Label = "",
            DefaultValue = "3000",
            SortNo = 1,
            PropertyWindowGroup = PropertyWindowGroup.Basic,
            GroupSortNo = 1,
            DynamicAttributeMethodName = "GetHeightAttribute")]
        public override int Height { get; set; }

        /// <inheritdoc/>
        public override byte[] Icon => Resources.Wall;

        /// <summary>
        /// 获取高度输入属性字段
        /// </summary>
        /// <returns></returns>
        public FieldAttribute GetHeightAttribute()
        {
            // GetType returns the runtime type, so the instance's own Height attribute is read.
            // First finds a match because Height is declared on this class.
            var type = this.GetType();
            List<System.Reflection.PropertyInfo> myPropList = type.GetProperties().ToList();
            System.Reflection.PropertyInfo MahPropInfo = myPropList.First(x => x.Name == "Height");
            FieldAttribute field = MahPropInfo.GetCustomAttribute<FieldAttribute>();
            // Locked while IsDefaultHeight is true; unlocked once "自定" clears the flag.
            field.ReadOnly = IsDefaultHeight;
            return field;
        }

        /// <summary>
        /// 设置默认层高
        /// </summary>
        public bool SetDefaultHeight()
        {
            // HeightOption is compared exactly, so any string other than "取层高" counts as a custom
            // height.
            if (HeightOption.Equals("取层高"))
            {
                IsDefaultHeight = true;
                // The floors are fetched on every call. The list is not sorted, and the first
                // floor whose Id equals TypicalFloorId supplies the height.
                List<TypicalFloorsDto> typicalFloorsDtos = PeldatroClientCommunication.HttpGet<List<TypicalFloorsDto>>("/proj/buildings/myfloors");
                // Uses the height of the wall's own floor, unlike the shear wall, which uses the
                // previous floor. If no floor matches TypicalFloorId, Height is kept.
                var height = typicalFloorsDtos.FirstOrDefault(x => x.Id == TypicalFloorId)?.Height ?? Height;
                // Returns true only when the floor height differs. For example, Height 3000 with a
                // floor height of 3300 sets 3300 and returns true; equal values return false.
                if (Height != height)
                {
                    Height = height;
                    return true;
                }
                return false;
            }
            else
            {
                // Choosing "自定" clears the flag and keeps the current Height.
                IsDefaultHeight = false;
                return false;
            }
        }

        /// <summary>
        /// A fixed, read-only interior label, the counterpart of the parapet's exterior value.
        /// </summary>
        [Field(Label = "内外墙类型",
            DefaultValue = "内墙",
            ReadOnly = true,
            GroupName = "基本")]
        public string WallType { get; set; } = "内墙";

        /// <summary>
        /// 是否默认层高
        /// </summary>
        public override bool IsDefaultHeight { get; set; } = true;

        /// <summary>
        /// 高度选项
        /// </summary>
        [FieldCheck(Label = "高度", IsMultiCheck = false, GroupName = "几何参数", SortNo = 2,
            Options = new string[] { "取层高", "自定" }, OnChangedMethod = "SetDefaultHeight", GroupSortNo = 1, IsUpdateInputFromMethod = true)]
        public string HeightOption { get; set; } = "取层高";
    }

    /// <summary>
    /// 隔墙输出对象
    /// </summary>
    public class WallOutputDto : NoBearingWallOutputDTO
    {
        /// <summary>
        /// 高度选项
        /// </summary>
        public string HeightOption => IsDefaultHeight ? "取层高" : "自定";

        /// <inheritdoc/>
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<WallOutputDto, WallInputDto>(this);
        }
    }
}
