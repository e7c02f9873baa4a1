/*
 * Input and output DTOs for a shear wall. The input starts with the floor-height option selected.
 * Changing HeightOption runs SetDefaultHeight: for the floor-height option it fetches the
 * building's floors over HTTP and copies one floor's height into Height. GetHeightAttribute locks
 * the Height field while IsDefaultHeight is set. The output derives HeightOption from
 * IsDefaultHeight, and PeldatroAutoMapper converts in both directions.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Project.Application.Contracts.Dtos;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Peldatro.Common;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall
{
    /// <summary>
    /// 剪力墙输入对象
    /// </summary>
    [Serializable]
    public class ShearWallInputDto : WallBaseInputDto, IMainStructure
    {
        /// <inheritdoc/>
        public override PeldatroObjectType ObjectType => PeldatroObjectType.ShearWall;

        /// <inheritdoc/>
        public override Discipline Discipline => Discipline.Structure;

        /// <inheritdoc/>
        public override string DisplayName => "剪力墙";

        /// <summary>
        /// 高度
        /// </summary>
        [Field(Label = "",
            DefaultValue = "3000",
            SortNo =1,
            PropertyWindowGroup = PropertyWindowGroup.Basic,
            GroupSortNo = 1,
            DynamicAttributeMethodName = "GetHeightAttribute")]
        public override int Height { get; set; }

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

        /// <summary>
        /// 离地高度
        /// </summary>
        [Field(Label = "离地高度", AllowInput = true, DefaultValue = "-50",
            PropertyWindowGroup = PropertyWindowGroup.Basic,
            SortNo = 9)]
        public override int BottomHeight { get; set; } = -50;

        /// <summary>
        /// 根据输入对象生成输出对象
        /// </summary>
        /// <returns></returns>
        public override WallBaseOutputDto GetWallBaseOutput()
        {
            return PeldatroAutoMapper.MapTo<ShearWallInputDto, ShearWallOuputDto>(this);
        }

        /// <summary>
        /// 获取高度输入属性字段
        /// </summary>
        /// <returns></returns>
        public FieldAttribute GetHeightAttribute()
        {
            // GetType returns the runtime type, so the Height attribute found is the one on the
            // actual instance's class.
            var type = this.GetType();
            List<System.Reflection.PropertyInfo> myPropList = type.GetProperties().ToList();
            System.Reflection.PropertyInfo MahPropInfo = myPropList.First(x => x.Name == "Height");
            FieldAttribute field = MahPropInfo.GetCustomAttribute<FieldAttribute>();
            // ReadOnly mirrors IsDefaultHeight. It is true while the height comes from the floor
            // list and false after "自定" is chosen.
            field.ReadOnly = IsDefaultHeight;
            return field;
        }

        /// <summary>
        /// 设置默认层高
        /// </summary>
        public bool SetDefaultHeight()
        {
            // Returns true only when Height was actually changed; every other path returns false.
            if (HeightOption.Equals("取层高"))
            {
                IsDefaultHeight = true;
                List<TypicalFloorsDto> typicalFloorsDtos = PeldatroClientCommunication.HttpGet<List<TypicalFloorsDto>>("/proj/buildings/myfloors");
                // Sorting by Number makes index i-1 the floor with the next lower Number. For
                // example, with floors numbered 1, 2 and 3 and this wall on floor 2, floor 1's
                // height is used.
                typicalFloorsDtos = typicalFloorsDtos.OrderBy(x => x.Number).ToList();
                TypicalFloorsDto overFloor = null;
                for (int i = 0; i < typicalFloorsDtos.Count; i++)
                {
                    if (typicalFloorsDtos[i].Id == TypicalFloorId)
                    {
                        // A match at index 0 has no earlier floor, so overFloor stays null and
                        // Height is left unchanged; the same happens when no Id equals
                        // TypicalFloorId.
                        if (i > 0)
                        {
                            overFloor = typicalFloorsDtos[i - 1];
                        }
                        break;
                    }
                }
                if (overFloor != null)
                {
                    // Equal heights return false, so a caller sees no change. For example, Height
                    // 3000 with a chosen floor of 3300 sets 3300 and returns true.
                    if (Height != overFloor.Height)
                    {
                        Height = overFloor.Height;
                        return true;
                    }
                    return false;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Choosing "自定" only clears the flag; the current Height is kept as the starting
                // value.
                IsDefaultHeight = false;
                return false;
            }
        }
    }

    /// <summary>
    /// 剪力墙输出对象
    /// </summary>
    public class ShearWallOuputDto : BearingWallOutputDTO
    {
        /// <summary>
        /// 高度选项
        /// </summary>
        public string HeightOption => IsDefaultHeight ? "取层高" : "自定";

        /// <inheritdoc/>
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<ShearWallOuputDto, ShearWallInputDto>(this);
        }

        /// <inheritdoc/>
        public override bool InOrOnRegion(PolylineCurve region)
        {
            // Defers to the base check, which accepts axis endpoints on the region's boundary as
            // well as inside it.
            return base.InOrOnRegion(region);
        }
    }
}
