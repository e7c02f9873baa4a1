/*
 * Pairs a numeric Id with a Rhino curve; the curve is held by reference, not copied.
 */
namespace Peldatro.Geometry
{
	#region Usings
	using Rhino.Geometry;
	#endregion

	public class PeldatroCurve
    {
        #region Properties
        public long Id { get; set; }
        public Curve Curve { get; set; }
        #endregion Properties

        #region Constructor
        public PeldatroCurve(long id, Curve curve)
        {
            this.Id = id;
            this.Curve = curve;
        }
        #endregion Constructor
    }
}
