/*
 * Abstract base for window inputs, registered under the window menu entry through its attributes.
 */
using System;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.Inputs;

[Serializable]
[NotMenu(false)]
[ObjectMenu("窗", "WindowBaseInputDTO", 2, 1)]
public abstract class WindowBaseInputDTO : WallOpeningBaseInputDTO
{
    
}
