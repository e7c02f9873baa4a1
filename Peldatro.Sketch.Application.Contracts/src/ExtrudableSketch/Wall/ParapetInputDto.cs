/*
 * Abstract bearing bases. The output base extrudes downward: ExtrusionVector is -Z times Height,
 * so a Height of 600 gives (0, 0, -600).
 */
using Peldatro.Abstract;
using Rhino.Geometry;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall
{
    /// <summary>
    /// 基础构件InputDto
    /// </summary>
    [Serializable]
    public abstract class BearingWallInputDTO : WallBaseInputDto
    {

    }
    [Serializable]
    public abstract class BearingWallOutputDTO : WallBaseOutputDto, IMainStructure
    {
        public override Vector3d ExtrusionVector { get => - Vector3d.ZAxis * Height; }
    }
}
