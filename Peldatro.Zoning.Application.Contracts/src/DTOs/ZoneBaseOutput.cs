/*
 * Shared base for zoning outputs: name, symbol and typical floor id, dragging turned off, and the
 * menu-building method each zone type must implement.
 */
using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Zoning.Application.Contracts.DTOs
{
    public abstract class ZoneBaseOutput:ShapeOutputBaseDto
    {
        public string Name { get; set; }
        public string Symbol { get; set; }
        public long TypicalFloorId { get; set; }
        public override bool CanDrag => false;


        public abstract void AppendZoningMenuWithChildren(ZoningMenuDTO pMenu);
    }
}
