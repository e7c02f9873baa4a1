/*
 * Base input for linear components laid along a base curve, carrying length, height and a serial
 * number on top of the shared solid input fields.
 */
using Peldatro.Abstract.Enum;
using Rhino.Geometry;

namespace Peldatro.Solid.Application.Contracts.Dtos.LinearComponent
{

    public class LinearComponentBaseInputDto: SolidBaseInputDto
    {
        /// <summary>
        /// 铝合金等组件摆放的路径轨迹线
        /// </summary>
        public Curve BaseCurve { get; set; }
        public int Length { get; set; }

        public int Height { get; set; }

        public string SerialNumber { get; set; }

    }
}
