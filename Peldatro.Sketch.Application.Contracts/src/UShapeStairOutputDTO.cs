/*
 * Output form of a U-shaped stair that turns itself back into a UShapeStairInputDTO. GetShapeInput
 * maps the shared properties through PeldatroAutoMapper, then fills what the property window
 * needs: the flight count, total risers, well width, and the height-type and start-position option
 * strings. It also builds fresh FlightSettingsView and LandingSettingsView rows from Flights and
 * Landings.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Rhino.Geometry;
using Peldatro.Abstract.Enum;
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Geometry;
using Peldatro.Project.Application.Contracts.Dtos;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    public class UShapeStairOutputDTO : StairBaseOutputDTO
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
        public override IShapeInput GetShapeInput()
        {
            #region 对dto赋值
            var uShapeStairInput = PeldatroAutoMapper.MapTo<UShapeStairOutputDTO, UShapeStairInputDTO>(this);
            // The count comes from this output's Flights, which must be non-null. RisersCount
            // below instead sums the mapped input's Flights.
            uShapeStairInput.FlightsCount = Flights.Count;
            if (uShapeStairInput.IsDefaultHeight == true)
            {
                uShapeStairInput.HeightType = "取层高";
            }
            else
            {
                uShapeStairInput.HeightType = "自定";
            }
            uShapeStairInput.RisersCount = uShapeStairInput.Flights.Sum(x => x.RisersCount);
            // The well is the total width less two flights, e.g. 2500 - 1200 * 2 = 100.
            uShapeStairInput.WellWidth = Width - FlightWidth * 2;
            if (uShapeStairInput.IsUpstairFromLeft == true)
            {
                uShapeStairInput.StartPosition = "左侧";
            }
            else
            {
                uShapeStairInput.StartPosition = "右侧";
            }
            // New lists replace whatever rows the mapped input held, so the grids show exactly one
            // row per stored flight and one per stored landing.
            uShapeStairInput.FlightSettingsView = new List<FlightSetting>();
            foreach (var item in Flights)
            {
                uShapeStairInput.FlightSettingsView.Add(new FlightSetting() { RisersCount = item.RisersCount, PostFlatLength = item.PostFlatLength, PreFlatLength = item.PreFlatLength });
            }
            uShapeStairInput.LandingSettingsView = new List<LandingSetting>();
            foreach (var item in Landings)
            {
                uShapeStairInput.LandingSettingsView.Add(new LandingSetting() { Depth = item.Depth });
            }
            IShapeInput shapeInput = uShapeStairInput;
            #endregion
            return shapeInput;
        }
    }
}
