/*
 * Defines the contract for turning a stair object into structural component inputs: a derived
 * generator overrides GenerateStructuralComponents, and the factory class has no members.
 */
using System.Collections.Generic;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using Rhino.Geometry.Intersect;
using Serilog;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Stair
{
    public class StairStructureGeneratorFactory
    {
    }

    public abstract class StairStructureGeneratorBase
    {
        public abstract List<ExtrudableSketchBaseInputDTO> GenerateStructuralComponents(StairBaseObject stair);
    }
}
