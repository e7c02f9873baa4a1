/*
 * Output data for a railing solid that carries its placement plane, special type and linked
 * detailed railing Id; it returns null as shape input.
 */
using Peldatro.Abstract;
using Peldatro.Shared.Application.Contracts.Dtos;
using Rhino.Geometry;

namespace Peldatro.Solid.Application.Contracts.Dtos.LinearComponent
{
    /// <summary>
    /// 铝栏杆、铝合金栏杆
    /// </summary>
    public class SolidRailingOutputDto:SolidBaseOutputDto
    {
        public Plane Plane { get; set; }
        public string SpecialType { get; set; }
        public long DetailedRailingId { get; set; }
        public override IShapeInput GetShapeInput()
        {
            return null;
        }
    }
}
