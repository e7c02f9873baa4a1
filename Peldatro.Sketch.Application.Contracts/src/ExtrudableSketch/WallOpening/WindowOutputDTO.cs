/*
 * Ordinary window result; GetShapeInput maps it back to WindowInputDTO so the editable input can
 * be rebuilt from the computed output.
 */
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.Inputs;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.Outputs;
using Rhino.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;

public class WindowOutputDTO : WindowBaseOutputDTO
{
    public override IShapeInput GetShapeInput()
    {
        return this.MapTo<WindowOutputDTO, WindowInputDTO>();
    }
}
