/*
 * Read-only property-window input for one unit floor, with ObjectType Floor. Its basic group names
 * the floor and the building, typical floor and unit it belongs to; its indicator group shows six
 * area texts. The details button runs ViewZoneStatistics, which raises the shape property-window
 * event with this unit floor's Id and type.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;

namespace Peldatro.Zoning.Application.Contracts.DTOs
{
    public class UnitFloorZoneInputDTO : ZoneBaseInput
    {
        [Field(DefaultValue = "", GroupName = "基本", GroupSortNo = 1, Label = "名称", SortNo = 2, AllowInput = false, ReadOnly = true)]
        public string Name { get; set; }


        /// <summary>
        /// Building, typical floor and unit names take SortNo 3 to 5 after Name at 2, with Symbol
        /// from the base at 15.
        /// </summary>
        [Field(DefaultValue = "", GroupName = "基本", GroupSortNo = 1, Label = "楼栋", SortNo = 3, AllowInput = false, ReadOnly = true)]
        public string BuildingName { get; set; }

        [Field(DefaultValue = "", GroupName = "基本", GroupSortNo = 1, Label = "楼层", SortNo = 4, AllowInput = false, ReadOnly = true)]
        public string TypicalFloorName { get; set; }

        [Field(DefaultValue = "", GroupName = "基本", GroupSortNo = 1, Label = "单元", SortNo = 5, AllowInput = false, ReadOnly = true)]
        public string UnitBuildingName { get; set; }

        /// <summary>
        /// The six area fields are numbered 21 to 26 in declaration order, ending with floorage;
        /// the details button's 50 is above all of them.
        /// </summary>
        [Field(DefaultValue = "", GroupName = "经济技术指标", GroupSortNo = 2, Label = "外墙面积", SortNo = 21, AllowInput = false, ReadOnly = true)]
        public string StringExteriorWallSkin { get; set; }


        [Field(DefaultValue = "", GroupName = "经济技术指标", GroupSortNo = 2, Label = "公区面积", SortNo = 22, AllowInput = false, ReadOnly = true)]
        public string StringPublicArea { get; set; }


        [Field(DefaultValue = "", GroupName = "经济技术指标", GroupSortNo = 2, Label = "公摊面积", SortNo = 23, AllowInput = false, ReadOnly = true)]
        public string StringApportionArea { get; set; }


        [Field(DefaultValue = "", GroupName = "经济技术指标", GroupSortNo = 2, Label = "外轮廓面积", SortNo = 24, AllowInput = false, ReadOnly = true)]
        public string StringOutlineArea { get; set; }


        [Field(DefaultValue = "", GroupName = "经济技术指标", GroupSortNo = 2, Label = "阳台面积", SortNo = 25, AllowInput = false, ReadOnly = true)]
        public string StringBalconyArea { get; set; }


        [Field(DefaultValue = "", GroupName = "经济技术指标", GroupSortNo = 2, Label = "建筑面积", SortNo = 26, AllowInput = false, ReadOnly = true)]
        public string StringFloorage { get; set; }

        /// <summary>
        /// No Field attribute, so it gets no label or group.
        /// </summary>
        public long TypicalFloorId { get; set; }

        public override bool IsDisplayCopy => false;

        /// <summary>
        /// Floor is the type sent with the details event, while the typical-floor input sends
        /// TypicalFloor.
        /// </summary>
        public override PeldatroObjectType ObjectType => PeldatroObjectType.Floor;

        public override string DisplayName => Name;

        /// <summary>
        /// 查看详情
        /// </summary>
        public void ViewZoneStatistics()
        {
            // The event key is the method name, which SplitEditButton also names through nameof.
            Events.TriggerShapePropertyWindowEvent(nameof(ViewZoneStatistics), new object[] { Id, ObjectType });
        }

        /// <summary>
        /// 详情编辑按钮
        /// </summary>
        public FieldButton SplitEditButton { get; set; } = new FieldButton
        {
            ButtonName = "查看",
            BindMethodName = nameof(ViewZoneStatistics),
            IsUpdateInput = false,
            GroupName = "经济技术指标",
            GroupSortNo = 2,
            ButtonLabel = "详情",
            SortNo = 50
        };
    }
}
