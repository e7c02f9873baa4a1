/*
 * Property-window input for a whole building: a read-only name, floorage text and suite count,
 * plus a details button. Pressing the button runs ViewZoneStatistics, which raises the shape
 * property-window event with this building's Id and its Building object type.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;

namespace Peldatro.Zoning.Application.Contracts.DTOs
{
    public class BuildingZoneInputDTO : ZoneBaseInput
    {
        [Field(DefaultValue = "", GroupName = "基本", GroupSortNo = 1, Label = "名称", SortNo = 2, AllowInput = false, ReadOnly = true)]
        public string Name { get; set; }

        [Field(DefaultValue = "0", GroupName = "经济技术指标", GroupSortNo = 2, Label = "建筑面积", SortNo = 21, AllowInput = false, ReadOnly = true)]
        public string StringFloorage { get; set; }

        [Field(DefaultValue = "0", GroupName = "经济技术指标", GroupSortNo = 2, Label = "户型套数", SortNo = 22, AllowInput = false, ReadOnly = true)]
        public int SuitesCount { get; set; }

        public override bool IsDisplayCopy => false;

        /// <summary>
        /// Building is the object type sent with the details event.
        /// </summary>
        public override PeldatroObjectType ObjectType => PeldatroObjectType.Building;

        public override string DisplayName => Name;

        /// <summary>
        /// 查看详情
        /// </summary>
        public void ViewZoneStatistics()
        {
            // The method's own name is passed as the event key, and SplitEditButton binds to it
            // through nameof, so a rename keeps the two matched.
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
