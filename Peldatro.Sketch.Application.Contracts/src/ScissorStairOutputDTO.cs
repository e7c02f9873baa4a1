/*
 * Scissor-stair output that converts itself back into a ScissorStairInputDTO. After mapping the
 * properties across, GetShapeInput derives the input-only values: copies of the first half of the
 * flights and landings, the risers of those half flights, and the well width. It also sets the
 * start-position and height-type option strings, chosen from two boolean flags.
 */
using Peldatro.Abstract.Enum;
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Geometry;
using Peldatro.Project.Application.Contracts.Dtos;
using Newtonsoft.Json;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    public class ScissorStairOutputDTO : StairBaseOutputDTO
    {
        /// <summary>
        /// 起步位置是否是左侧
        /// </summary>
        public bool IsUpstairFromLeft { get; set; }
        /// <summary>
        /// 梯段参数
        /// </summary>
        public List<StraightFlightDTO> Flights { get; set; }
        /// <summary>
        /// 休息平台参数
        /// </summary>
        public List<RectangleLandingDTO> Landings { get; set; }
        /// <summary>
        /// 中部休息平台进深
        /// </summary>
        public int HalfWayLandingDepth { get; set; }
        /// <summary>
        /// 结束休息平台1进深
        /// </summary>
        public int EndLanding1Depth { get; set; }
        /// <summary>
        /// 结束休息平台2进深
        /// </summary>
        public int EndLanding2Depth { get; set; }
        public override IShapeInput GetShapeInput()
        {
            #region 对dto赋值
            var ScissorStairInput = PeldatroAutoMapper.MapTo<ScissorStairOutputDTO, ScissorStairInputDTO>(this);
            ScissorStairInput.HalfFlights = new List<StraightFlightDTO>();
            ScissorStairInput.HalfLandings = new List<RectangleLandingDTO>();
            // The first Flights.Count / 2 flights are copied into new StraightFlightDTO objects,
            // so HalfFlights shares no instances with Flights. For example, 4 flights copy indices
            // 0 and 1, and 5 flights still copy only 2.
            for (int i = 0; i < ScissorStairInput.Flights.Count / 2; i++)
            {
                ScissorStairInput.HalfFlights.Add(new StraightFlightDTO() { RisersCount = ScissorStairInput.Flights[i].RisersCount, PreFlatLength = ScissorStairInput.Flights[i].PreFlatLength, PostFlatLength = ScissorStairInput.Flights[i].PostFlatLength, Length = ScissorStairInput.Flights[i].Length });
            }
            // Takes the first (Landings.Count - 2) / 2 landings. Four landings give 1 and six give
            // 2; fewer than four give none, because the integer division yields 0 or -1.
            for (int i = 0; i < (ScissorStairInput.Landings.Count - 2) / 2; i++)
            {
                ScissorStairInput.HalfLandings.Add(new RectangleLandingDTO() { Depth = ScissorStairInput.Landings[i].Depth, Width = ScissorStairInput.Landings[i].Width, Plane = ScissorStairInput.Landings[i].Plane });
            }
            // Only the half flights are counted, so half flights of 10 and 9 risers give
            // RisersCount 19.
            ScissorStairInput.RisersCount = ScissorStairInput.HalfFlights.Sum(x => x.RisersCount);
            // The well is whatever the two flights leave of the total width, e.g. 2600 - 1200 * 2
            // = 200.
            ScissorStairInput.WellWidth = this.Width - this.FlightWidth * 2;
            if (ScissorStairInput.IsUpstairFromLeft == true)
            {
                ScissorStairInput.StartPosition = "左侧";
            }
            else
            {
                ScissorStairInput.StartPosition = "右侧";
            }
            if (ScissorStairInput.IsDefaultHeight == true)
            {
                ScissorStairInput.HeightType = "取层高";
            }
            else
            {
                ScissorStairInput.HeightType = "自定";
            }

            #endregion
            return ScissorStairInput;
        }
    }
}
