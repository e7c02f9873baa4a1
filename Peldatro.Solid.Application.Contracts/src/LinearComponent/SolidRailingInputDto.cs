/*
 * Input for a railing laid along the base curve. It adds the prototype type, a special type that
 * starts as an empty string, and the linked detailed railing Id. It also adds a placement plane
 * and integer settings for back offset, maximum unit length and unit distances from ground and
 * top.
 */
using Rhino.Geometry;

namespace Peldatro.Solid.Application.Contracts.Dtos.LinearComponent
{
    /// <summary>
    /// 铝栏杆、铝合金栏杆
    /// </summary>
    public class SolidRailingInputDto : LinearComponentBaseInputDto
    {
        /// <summary>
        /// 铝合金栏杆
        /// “Railing”：分段
        /// “DetailedRailing”：相通
        /// </summary>
        public string RailingPrototypeType { get; set; }
        public string SpecialType { get; set; } = "";
        public long DetailedRailingId { get; set; }
        public Plane Plane { get; set; }
        public int BackOffSetLength { get; set; }
        public int UnitMaxLength { get; set; }
        public int UnitFromGround { get; set; }
        public int UnitFromTop { get; set; }
    }
}  
