/*
 * Id of a drawing and its new 2D position within a sheet.
 */
using Rhino.Geometry;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    /// <summary>
    /// 移动
    /// </summary>
    public class DrawingMoveDTO
    {
        public long Id { get; set; }
        public Point2d CoordinateInSheet { get; set; }
    }
}
