/*
 * Output for a typical floor holding its floorage text and unit floors, mapped to
 * FloorZoneInputDTO by GetShapeInput.
 */
using Peldatro.Abstract;
using Peldatro.Common;
using System.Collections.Generic;

namespace Peldatro.Zoning.Application.Contracts.DTOs
{
    public class FloorZoneOutputDTO : ZoneBaseOutput
    {
        public string StringFloorage { get; set; }
        public List<UnitFloorZoneOutputDTO> UnitFloors { get; set; }

        /// <summary>
        /// Empty, so a typical floor adds no menu item.
        /// </summary>
        public override void AppendZoningMenuWithChildren(ZoningMenuDTO pMenu)
        {
        }

        public override IShapeInput GetShapeInput()
        {
            return this.PeldatroMapTo<FloorZoneInputDTO>();
        }
    }
}
