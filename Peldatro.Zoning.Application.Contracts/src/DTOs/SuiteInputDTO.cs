/*
 * Read-only property-window input for one suite, with ObjectType Room: its name, symbol and six
 * area and ratio texts grouped under economic indicators. It has no details button.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;

namespace Peldatro.Zoning.Application.Contracts.DTOs
{
    public class SuiteInputDTO : ZoneBaseInput
    {
        [Field(DefaultValue = "", GroupName = "基本", GroupSortNo = 1, Label = "名称", SortNo = 2, AllowInput = false, ReadOnly = true)]
        public string Name { get; set; }

        /// <summary>
        /// SortNo 26 is the highest in the group although floorage is declared first; indoor,
        /// balcony, usable and apportioned area and the ratio take 21 to 25.
        /// </summary>
        [Field(DefaultValue = "", GroupName = "经济技术指标", GroupSortNo = 2, Label = "建筑面积", SortNo = 26, AllowInput = false, ReadOnly = true)]
        public string StringFloorage { get; set; }

        [Field(DefaultValue = "", GroupName = "经济技术指标", GroupSortNo = 2, Label = "室内面积", SortNo = 21, AllowInput = false, ReadOnly = true)]
        public string StringIndoorArea { get; set; }

        [Field(DefaultValue = "", GroupName = "经济技术指标", GroupSortNo = 2, Label = "阳台面积", SortNo = 22, AllowInput = false, ReadOnly = true)]
        public string StringBalconyArea { get; set; }

        [Field(DefaultValue = "", GroupName = "经济技术指标", GroupSortNo = 2, Label = "套内面积", SortNo = 23, AllowInput = false, ReadOnly = true)]
        public string StringUsableArea { get; set; }

        [Field(DefaultValue = "", GroupName = "经济技术指标", GroupSortNo = 2, Label = "公摊面积", SortNo = 24, AllowInput = false, ReadOnly = true)]
        public string StringApportionArea { get; set; }

        [Field(DefaultValue = "", GroupName = "经济技术指标", GroupSortNo = 2, Label = "公摊率", SortNo = 25, AllowInput = false, ReadOnly = true)]
        public string StringApportionRatio { get; set; }

        /// <summary>
        /// No Field attribute, so it has no label; SuiteOutputDTO gets it from ZoneBaseOutput.
        /// </summary>
        public long TypicalFloorId { get; set; }

        public override bool IsDisplayCopy => false;

        public override PeldatroObjectType ObjectType => PeldatroObjectType.Room;

        public override string DisplayName => Name;
    }
}
