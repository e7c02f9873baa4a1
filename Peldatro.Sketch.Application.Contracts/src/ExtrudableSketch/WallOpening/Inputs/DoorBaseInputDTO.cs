/*
 * Abstract base for door inputs, registered under the door menu entry through its attributes.
 */
using System;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.Inputs;

[Serializable]
[NotMenu(false)]
[ObjectMenu("门", "DoorBaseInputDTO", 1, 1)]
public abstract class DoorBaseInputDTO : WallOpeningBaseInputDTO
{
   
}
