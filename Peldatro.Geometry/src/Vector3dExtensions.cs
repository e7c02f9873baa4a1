/*
 * Picks a vector's sign: positive Z, or non-negative Y when Z is zero.
 */
using Rhino.Geometry;

namespace Peldatro.Geometry;

public static class Vector3dExtensions
{
    public static Vector3d Abs(this Vector3d vector) => vector.Z == 0 ? (vector.Y < 0 ? -vector : vector) : (vector.Z < 0 ? -vector : vector);
}
