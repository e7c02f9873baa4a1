/*
 * Abstract base shared by window results, adding nothing to wall-opening results.
 */
namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.Outputs;

public abstract class WindowBaseOutputDTO : WallOpeningBaseOutputDTO
{
}
