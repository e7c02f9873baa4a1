/*
 * Read-only property-window input for a public area zone, with ObjectType Public, its name and its
 * area text; unlike the building, unit and floor inputs it has no details button.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;

namespace Peldatro.Zoning.Application.Contracts.DTOs
{
    public class PublicInputDTO : ZoneBaseInput
    {
        [Field(DefaultValue = "", GroupName = "基本", GroupSortNo = 1, Label = "名称", SortNo = 2, AllowInput = false, ReadOnly = true)]        
        public string Name { get; set; }

        [Field(DefaultValue = "0", GroupName = "经济技术指标", GroupSortNo = 2, Label = "公区面积", SortNo = 21, AllowInput = false, ReadOnly = true)]
        public string StringIndoorArea { get; set; }

        public long TypicalFloorId { get; set; }

        public override bool IsDisplayCopy => false;

        public override PeldatroObjectType ObjectType => PeldatroObjectType.Public;

        public override string DisplayName => Name;
    }
}
