/*
 * Read-only property-window input for a building unit, with ObjectType BUnit: name, floorage text,
 * floor count, apportioned area and apportionment ratio. Its details button runs
 * ViewZoneStatistics, which raises the shape property-window event with this unit's Id and type.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;

namespace Peldatro.Zoning.Application.Contracts.DTOs
{
    public class UnitBuildingZoneInputDTO : ZoneBaseInput
    {
        [Field(DefaultValue = "", GroupName = "基本", GroupSortNo = 1, Label = "名称", SortNo = 2, AllowInput = false, ReadOnly = true)]
        public string Name { get; set; }

        [Field(DefaultValue = "", GroupName = "经济技术指标", GroupSortNo = 2, Label = "建筑面积", SortNo = 21, AllowInput = false, ReadOnly = true)]
        public string StringFloorage { get; set; }

        /// <summary>
        /// An int with default "0", unlike the text fields beside it that default to an empty
        /// string.
        /// </summary>
        [Field(DefaultValue = "0", GroupName = "经济技术指标", GroupSortNo = 2, Label = "楼层数", SortNo = 22, AllowInput = false, ReadOnly = true)]
        public int NumberOfFloors { get; set; }

        [Field(DefaultValue = "", GroupName = "经济技术指标", GroupSortNo = 2, Label = "公摊面积", SortNo = 23, AllowInput = false, ReadOnly = true)]
        public string StringApportionArea { get; set; }

        [Field(DefaultValue = "", GroupName = "经济技术指标", GroupSortNo = 2, Label = "公摊率", SortNo = 24, AllowInput = false, ReadOnly = true)]
        public string StringApportionRatio { get; set; }

        public override bool IsDisplayCopy => false;

        public override PeldatroObjectType ObjectType => PeldatroObjectType.BUnit;

        public override string DisplayName => Name;

        /// <summary>
        /// 查看详情
        /// </summary>
        public void ViewZoneStatistics()
        {
            // Sends the method name as the event key with Id and BUnit; SplitEditButton refers to
            // it by nameof, so a rename stays in step.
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
