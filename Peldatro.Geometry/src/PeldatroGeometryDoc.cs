/*
 * Library-wide tolerances, plus a Scale constant that evaluates to 100.
 */
namespace Peldatro.Geometry
{
	public class PeldatroGeometryDoc
    {
        public const double Tolerance = 1;
        public const double AngleTolerance = 0.01;
        public const double Scale = 1/0.01;
    }
}
