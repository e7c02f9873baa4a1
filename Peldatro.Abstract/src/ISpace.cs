/*
 * Tree of named spaces, each with Rhino geometry boundaries and a list of child spaces.
 */
using Rhino.Geometry;
using System.Collections.Generic;

namespace Peldatro.Abstract
{
    public interface ISpace
    {
        List<GeometryBase> Boundary { get; }
        string DisplayName { get; }
        List<ISpace> Children { get; }
    }
}
