/*
 * Describes a changed typical floor. ExtrudableSketchBaseInputDTO.Copy reads Height and OldHeight
 * from it to work out how far sketches shift.
 */
using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Sketch.Application.Contracts;

public class ChangedTypicalFloorDTO: OutputDto
{
    public string Name { get; set; }

    public long BuildingId { get; set; }
    public string BuildingName { get; set; }

    public int Type { get; set; }

    public int Elevation { get; set; }

    public int Height { get; set; }

    public int Number { get; set; }

    public int NumberOfFloor { get; set; }
    public int OldHeight { get; set; }
}
