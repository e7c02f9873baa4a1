/*
 * Property-window input for a typical floor, showing its name and floorage text read-only, with a
 * details button. ViewZoneStatistics raises the shape property-window event with this floor's Id
 * and the TypicalFloor object type.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;

namespace Peldatro.Zoning.Application.Contracts.DTOs
{
    public class FloorZoneInputDTO : ZoneBaseInput
    {
        [Field(DefaultValue = "", GroupName = "基本", GroupSortNo = 1, Label = "名称", SortNo = 2, AllowInput = false, ReadOnly = true)]
        public string Name { get; set; }

        [Field(DefaultValue = "", GroupName = "经济技术指标", GroupSortNo = 2, Label = "建筑面积", SortNo = 21, AllowInput = false, ReadOnly = true)]
        public string StringFloorage { get; set; }

        /// <summary>
        /// Has no Field attribute, so unlike Name and StringFloorage it carries no label or group.
        /// </summary>
        public long TypicalFloorId { get; set; }

        public override bool IsDisplayCopy => false;

        public override PeldatroObjectType ObjectType => PeldatroObjectType.TypicalFloor;

        public override string DisplayName => Name;


        /// <summary>
        /// 查看详情
        /// </summary>
        public void ViewZoneStatistics()
        {
            // The method name doubles as the event key and as SplitEditButton's BindMethodName.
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
