/*
 * Abstract base for camera output shapes. It adds the camera's size, angle, boundary, sign curves
 * and elevation to ShapeOutputBaseDto.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Shared.Application.Contracts.Dtos;
using Rhino.Geometry;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    public abstract class DrawingCameraOutputDTO : ShapeOutputBaseDto
    {
        public override bool MoveInLocal => true;
        public bool IsFixedSize { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int BottomHeight { get; set; }
        public double Angle { get; set; }
        public Rectangle3d Boundary { get; set; }
        public Curve UpwardSign { get; set; }
        public Curve ForwardSign { get; set; }
        /// <summary>
        /// Get-only with no setter or constructor here, so object initializers cannot assign it.
        /// </summary>
        public bool IsHorizontal { get; }
        public int DirectionSignLength { get; set; }
        public int Elevation { set; get; }
    }
}
