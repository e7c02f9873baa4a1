/*
 * Paged search filter for frame materials, narrowed by building, referencing object type, serial
 * number and material name.
 */
using Peldatro.Abstract.Enum;
using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Solid.Application.Contracts.Dtos.WallOpening
{
    public class FrameMaterialSearchPagedDTO : SearchPagedDto
    {
        public long BuildingId { get; set; }
        public PeldatroObjectType RefObjectType { get; set; }
        public string SerialNumber { get; set; }
        public string MaterialName { get; set; }
    }
}
