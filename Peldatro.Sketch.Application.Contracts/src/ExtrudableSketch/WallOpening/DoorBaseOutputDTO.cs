/*
 * Groups door result types beneath the shared wall-opening result base.
 */
namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;

public abstract class DoorBaseOutputDTO : WallOpeningBaseOutputDTO
{
}
