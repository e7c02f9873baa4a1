/*
 * Describes a landing by its depth, width and placement plane, and derives the plane at its far
 * end.
 */
using Peldatro.Shared.Application.Contracts.Dtos;
using Rhino;
using Rhino.Geometry;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    [Serializable]
    public class RectangleLandingDTO : IDto
    {
        /// <summary>
        /// 平台进深
        /// </summary>
        public int Depth { get; set; }

        public Plane Plane { get; set; }

        public int Width { get; set; }

        /// <summary>
        /// 根据梯段位置来判断哪一端是梯段终止端，而其终止端的Plane为Plane翻转180度并沿x移动Width
        /// </summary>
        /// <param name="IsUpstairFromLeft">梯段起步端是否在左侧</param>
        public Plane PlaneAtEnd(bool IsUpstairFromLeft)
        {
            Plane result = new Plane(Plane);
            if (IsUpstairFromLeft)
            {
                // With Width 1200, the origin moves 1200 along the plane's X axis for a left
                // start, or 1200 the opposite way otherwise. The rotation then turns the copy half
                // a turn about Z, which reverses its X and Y directions.
                result.Translate(Plane.XAxis * (Width));
            }
            else
            {
                result.Translate(-Plane.XAxis * (Width));
            }
            result.Rotate(RhinoMath.ToRadians(180), Plane.ZAxis);
            return result;
        }
    }
}
