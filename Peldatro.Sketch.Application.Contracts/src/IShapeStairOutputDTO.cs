/*
 * Turns a stored straight stair back into its editable input form. The automapper copies matching
 * members, and GetShapeInput then fills the derived fields and grid rows that the input-side
 * handlers maintain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Peldatro.Abstract;
using Rhino.Geometry;
using Rhino;
using Peldatro.Abstract.Enum;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    public class IShapeStairOutputDTO:StairBaseOutputDTO
    {
        public List<StraightFlightDTO> Flights { get; set; }
        public List<RectangleLandingDTO> Landings { get; set; }

       

        public override IShapeInput GetShapeInput()
        {
            IShapeStairInputDTO input=Peldatro.Common.PeldatroAutoMapper.MapTo<IShapeStairOutputDTO, IShapeStairInputDTO>(this);
            input.FlightsCount = Flights.Count;
            input.RisersCount = input.Flights.Sum(x => x.RisersCount);
            // The total comes from the mapped flights, and multiplying by 1.0 forces floating
            // division; Height 3000 over 17 risers gives 176.470…, which rounds to 176.47.
            input.RiserHeight = input.Height * 1.0 / input.RisersCount;
            input.RiserHeight = Math.Round(input.RiserHeight, 2);
            input.HeightType = input.IsDefaultHeight ? "取层高" : "自定";
            input.StartPosition = IsUpstairFromLeft ? "左侧" : "右侧";
            // One row is built per flight and per landing, so the rows match Flights and Landings
            // index for index.
            input.FlightSettingsView=new List<FlightSetting>();
            foreach(var flight in Flights)
            {
                input.FlightSettingsView.Add(new FlightSetting() { RisersCount = flight.RisersCount, PostFlatLength = flight.PostFlatLength, PreFlatLength = flight.PreFlatLength });
            }
            input.LandingSettingsView=new List<LandingSetting>();
            foreach(var landing in Landings)
            {
                input.LandingSettingsView.Add(new LandingSetting() {Depth=landing.Depth });
            }
            return input;
        }
        /// <summary>
        /// 是否从左侧起步
        /// </summary>
        public bool IsUpstairFromLeft { get; set; } = false;

    }
}
