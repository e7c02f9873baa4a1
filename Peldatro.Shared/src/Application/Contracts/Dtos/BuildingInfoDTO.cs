/*
 * Carries one building's ids, a free-form string-to-string property map and its typical floor
 * records, tied to a user and a project.
 */
using Peldatro.Geometry;
using Newtonsoft.Json;
using Rhino.Geometry;
using System.Collections.Generic;

namespace Peldatro.Shared.Application.Contracts.Dtos
{
    public class BuildingInfoDTO
    {
        public long BuildingId { get; set; }
        public long UserId { get; set; }
        public long ProjectId { get; set; }
        public Dictionary<string, string> DicBuildingInfo { get; set; }
        public List<TypicalFloorInfoDTO> TypicalFloors { get; set; }
    }
}
