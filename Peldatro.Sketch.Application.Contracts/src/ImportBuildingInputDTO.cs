/*
 * Request for importing a building by its id. Each CopyTypicalFloor entry pairs a source typical
 * floor id with a destination floor id and name.
 */
using System.Collections.Generic;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    public class ImportBuildingInputDTO
    {
        public  long  BuildingId { get; set; }
        public List<CopyTypicalFloor> CopyTypicalFloors{ get; set; }
    }

    public class CopyTypicalFloor
    {
        public long SrcTypicalFloorId { get; set; }
        public long DestinationTypicalFloorId { get; set; } 
        public string DestinationTypicalFloorName { get; set; }
    }
}
