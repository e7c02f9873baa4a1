/*
 * Bundles closed boundary curves with a Rhino hatch pattern. Transform changes each curve in
 * place, so every holder of those curve objects sees the move, and Curves must not be null.
 */
namespace Peldatro.Geometry
{
	#region Usings
	using Rhino.DocObjects;
	using Rhino.Geometry;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations.Schema;
	#endregion
	[Serializable]
    [NotMapped]
    public class PeldatroHatch
    {
        #region Properties
        /// <summary>
        /// 封闭图案
        /// </summary>
        public IEnumerable<Curve> Curves { get; set; }
        /// <summary>
        /// 填充样式
        /// </summary>
        public HatchPattern HatchPattern { get; set; }

        public void Transform(Transform transform)
        {
            foreach (var curve in Curves)
            {
                curve.Transform(transform);
            }
        }
        #endregion
    }
}
