/*
 * Output for one public area, shown as a leaf menu item and mapped to PublicInputDTO.
 */
using Peldatro.Abstract;
using Peldatro.Common;

namespace Peldatro.Zoning.Application.Contracts.DTOs
{
    public class PublicOutputDTO : ZoneBaseOutput
    {
        [Field(DefaultValue = "0", Label = "区域面积", AllowInput = false, ReadOnly = true)]
        public string StringIndoorArea { get; set; }

        public override void AppendZoningMenuWithChildren(ZoningMenuDTO pMenu)
        {
            // Adds a leaf with no Children list into the parent's Children, which the caller must
            // have created; UnitFloorZoneOutputDTO does so first.
            pMenu.Children.Add(new ZoningMenuDTO()
            {
                Id = this.Id,
                Name = this.Name,
                ZoneObject = this
            });
        }
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<PublicOutputDTO, PublicInputDTO>(this);
        }
    }
}
