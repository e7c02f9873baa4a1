/*
 * ScissorStairInputDTO holds the editable inputs of a scissor stair, with attributes that lay its
 * properties out in labelled groups and name the handler methods (RisersCountChanged,
 * TreadWidthChanged, WidthChanged and so on) that match the methods defined here. Only one half of
 * the stair is stored, as HalfFlights with HalfLandings between them. FlightsCount, FlightLength,
 * Length and RiserHeight are all computed from those lists and the scalar fields each time they
 * are read. RisersCountChanged spreads a new riser total over the half flights, capping each at 18
 * and adding or dropping landings with them. The width handlers recompute FlightWidth or WellWidth
 * from Width. Copy moves the plane and swaps the start side for mirrored copies.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Shared.Application.Contracts.Dtos;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
  

    [Serializable]
    public class ScissorStairInputDTO : StairBaseInputDTO
    {
        public override PeldatroObjectType ObjectType => PeldatroObjectType.ScissorStair;

        public override string DisplayName => "剪刀楼梯";
        public override Discipline Discipline => Discipline.None;

        private List<StraightFlightDTO> _flights = new List<StraightFlightDTO>();
        private List<RectangleLandingDTO> _Landings = new List<RectangleLandingDTO>();

        [Field(
            Label = "底标高（相对）",
            AllowInput =false,
            ReadOnly=true,
            GroupName = "楼梯高度",
            SortNo = 3,
            GroupSortNo = 2)]
        public override int BottomHeight { get; set; } = 0;

        /// <summary>
        /// 踏高总数
        /// </summary>
        [Field(
         Label = "踏高总数",
         AllowInput =true,
         ReadOnly=false,
         GroupName = "楼梯高度",
         SortNo = 4,
         GroupSortNo = 2,
         OnChangedMethod = "RisersCountChanged",
         DefaultValue=15)]
        
        public int RisersCount { get; set; }

        /// <summary>
        /// 踏步高度
        /// </summary>
        [Field(
            Label = "踏步高度",
            AllowInput = false,
            ReadOnly = true,
            GroupName = "楼梯高度",
            SortNo = 5,
            GroupSortNo = 2)]
        public override double RiserHeight { get => Math.Round(Height * 1.0 / RisersCount, 2); }



        /// <summary>
        /// The chosen option string is turned into IsUpstairFromLeft by StartPositionChanged. Any
        /// value other than the left option sets a right-hand start.
        /// </summary>
        [FieldCheck(
            Label = "起步位置",
            IsMultiCheck = false,
            GroupName = "梯段管理",
            SortNo = 1,
            GroupSortNo = 5,
            Options = new[] { "左侧", "右侧" },
            OnChangedMethod = "StartPositionChanged")]
        public string StartPosition { get; set; } = "左侧";
        /// <summary>
        /// 是否从左侧起步
        /// </summary>
        public bool IsUpstairFromLeft { get; set; } = true;
        /// <summary>
        /// 踏步宽度
        /// </summary>
        [Field(
         Label = "踏步宽度",
         AllowInput =true,
         OnChangedMethod ="TreadWidthChanged",
         ReadOnly=false,
         GroupName = "楼梯高度",
         SortNo = 6,
         GroupSortNo = 2,
         DefaultValue = 300)]
        public override int TreadWidth { get;  set; }


        /// <summary>
        /// 楼梯宽
        /// </summary>
        [Field(
            Label = "楼梯总宽",
            AllowInput =true,
            OnChangedMethod = "WidthChanged",
            GroupName ="楼梯宽度",
            SortNo =1,
            GroupSortNo =3,
            DefaultValue=2500)]
        public override int Width { get ; set; }

        /// <summary>
        /// 梯井宽
        /// </summary>
        [Field(
         Label = "梯井宽度",
         AllowInput=true,
         OnChangedMethod="WellWidthChanged",
         GroupName = "楼梯宽度",         
         SortNo =2,
         GroupSortNo =3,
         DefaultValue=0)]
        
        public int WellWidth { get; set; }

        /// <summary>
        /// 梯段宽
        /// </summary>
        [Field(
         Label = "梯段宽度",
         AllowInput=true,
         OnChangedMethod="FlightWidthChanged",
         GroupName = "楼梯宽度",
         SortNo = 3,
         GroupSortNo = 3,
         DefaultValue=1250)]

        public int FlightWidth { get; set; }

        /// <summary>
        /// 楼梯总长
        /// </summary>
        [Field(
         Label = "楼梯总长",
         AllowInput = false,
         ReadOnly = true,
         GroupName = "楼梯长度",
         SortNo = 1,
         GroupSortNo = 4)]
        public int Length => FlightLength + EndLanding1Depth + EndLanding2Depth;

        /// <summary>
        /// 梯段长
        /// </summary>
        [Field(
         Label = "梯段长度",
         AllowInput = false,
         ReadOnly = true,
         GroupName = "楼梯长度",
         SortNo = 2,
         GroupSortNo = 4)]
        public int FlightLength
        {
            // Sums one half of the scissor stair: each flight's treads plus flats, plus every
            // landing between flights.
            get
            {
                int length = 0;
                foreach (var flight in HalfFlights)
                {
                    // Example: 15 risers at TreadWidth 300 with no flats adds 14 * 300 = 4200.
                    // With a single flight and no landings, that is the whole FlightLength.
                    length += (flight.RisersCount - 1) * TreadWidth + flight.PreFlatLength + flight.PostFlatLength;
                }
                foreach(var landing in HalfLandings)
                {
                    // Each landing keeps the Depth it was given when RisersCountChanged created
                    // it. Nothing in this class rewrites existing landings when
                    // HalfWayLandingDepth changes.
                    length += landing.Depth;
                }
                return length;
            }

        }

        /// <summary>
        /// This depth is given to each landing that RisersCountChanged inserts between half
        /// flights.
        /// </summary>
        [Field(
         Label = "梯段内平台进深",
            AllowInput =true,
            DefaultValue ="1200",
         GroupName = "楼梯长度",
         SortNo = 3,
         GroupSortNo =4)]
        public int HalfWayLandingDepth { get; set; }
        /// <summary>
        /// Both end landings add to Length but not to FlightLength. Example: FlightLength 4200 with
        /// two 1300 end landings gives Length 6800.
        /// </summary>
        [Field(
         Label = "尽端平台1进深",
            AllowInput =true,
         DefaultValue = "1300",
            GroupName = "楼梯长度",
         SortNo = 4,
         GroupSortNo = 4)]
        public int EndLanding1Depth { get; set; }

        [Field(
         Label = "尽端平台2进深",
            AllowInput =true,
            DefaultValue ="1300",
         GroupName = "楼梯长度",
         SortNo = 5,
         GroupSortNo = 4)]
        public int EndLanding2Depth { get; set; }

        /// <summary>
        /// 当前该楼梯中包含几个直跑的梯段
        /// </summary>
        public override int FlightsCount=>HalfFlights.Count*2;
        /// <summary>
        /// The count of this list is doubled by FlightsCount, and the lengths are summed by
        /// FlightLength.
        /// </summary>
        public List<StraightFlightDTO> HalfFlights { get; set; }
        /// <summary>
        /// RisersCountChanged adds and removes landings in step with flights. Starting from the
        /// constructor's one flight and no landing, this list stays one shorter than HalfFlights.
        /// </summary>
        public List<RectangleLandingDTO> HalfLandings { get; set; }

        public List<StraightFlightDTO> Flights { get; set; }= new List<StraightFlightDTO>();
        public List<RectangleLandingDTO> Landings { get; set; }= new List<RectangleLandingDTO>();

        public ScissorStairInputDTO()
        {
            // Uses TreadWidth before any default is applied, so the initial Length may be 0.
            HalfFlights = new List<StraightFlightDTO>() { new StraightFlightDTO() { RisersCount = 15,PreFlatLength=0,PostFlatLength=0,Length=14*TreadWidth } };
            HalfLandings = new List<RectangleLandingDTO>() {  };
        }

        /// <summary>
        /// HalfFlights stays the record of how risers are split. RisersCount is only overwritten
        /// here when the input is zero or negative.
        /// </summary>
        public void RisersCountChanged()
        {
            // The current total over the half flights is the baseline that the new RisersCount is
            // measured against.
            int sum = HalfFlights.Sum(x => x.RisersCount);
            // Unlike the I-shaped stair there is no equality shortcut; an equal count leaves the
            // lists unchanged.
            if (RisersCount <= 0)
            {
                RisersCount = sum;
                return;
            }
            if (RisersCount > sum)
            {
                //为了避免踏步过大，最多设置18，且可视化不再进一步增加踏步数
                var lastFlightSetting = HalfFlights.Last();

                // The increase fits when the last flight has room under the cap. Example: last
                // flight 15, sum 15, target 17 gives 3 >= 2, so the flight becomes 17 with Length
                // 16 * TreadWidth.
                if (18 -lastFlightSetting.RisersCount >= RisersCount-sum)
                {
                    //直接赋值
                    HalfFlights[HalfFlights.Count - 1].RisersCount+= RisersCount - sum;
                    // Length here ignores flats, unlike FlightLength, which adds PreFlatLength and
                    // PostFlatLength.
                    HalfFlights[HalfFlights.Count - 1].Length = (HalfFlights[HalfFlights.Count - 1].RisersCount-1) * TreadWidth;
                }
                else
                {
                    //如果新增段过多，则需要多创建几段
                    int addLastStep = 18- lastFlightSetting.RisersCount;
                    // The last flight is filled to the cap. Its Length counts 17 treads for 18
                    // risers.
                    HalfFlights[HalfFlights.Count - 1].RisersCount=18;
                    HalfFlights[HalfFlights.Count-1].Length = 17*TreadWidth;
                    // One landing is added once the last flight is filled to 18, before the first
                    // new flight.
                    HalfLandings.Add(new RectangleLandingDTO() { Depth = HalfWayLandingDepth });
                    // These are the whole 18-riser flights still needed after filling the last
                    // one.
                    int addCirclesCount = (RisersCount - sum - addLastStep) / 18;
                    for (int i = 0; i < addCirclesCount; i++)
                    {
                        HalfFlights.Add(new StraightFlightDTO() { RisersCount = 18, PreFlatLength = 0, PostFlatLength = 0, Length = 17 * TreadWidth });
                        // Each loop adds a flight then a landing, so a remainder flight below has
                        // a landing before it.
                        HalfLandings.Add(new RectangleLandingDTO() { Depth = HalfWayLandingDepth ,Width=TreadWidth});
                    }
                    // Example: last 15, sum 15, target 50: last to 18, 32 remain, one flight of
                    // 18, one of 14.
                    int addRemains = (RisersCount - sum - addLastStep) % 18;
                    if (addRemains != 0)
                    {
                        // The remainder flight goes after the landing left by the loop, or by the
                        // fill step when there were no full flights.
                        HalfFlights.Add(new StraightFlightDTO() { RisersCount = addRemains, PreFlatLength = 0, PostFlatLength = 0, Length = (addRemains - 1) * TreadWidth });
                    }
                    else
                    {
                        // With no remainder, the landing added after the last full flight has no
                        // flight following it, so it is dropped. Example: last 15, sum 15, target
                        // 36 leaves 18 after filling. That makes one full flight, with two
                        // landings added and one removed.
                        HalfLandings.RemoveAt(HalfLandings.Count - 1);
                    }
                }
            }
            else
            {
                int decreasedRiser = sum-RisersCount;
                // Example: flights 18 and 5 with target 15 gives a decrease of 8. The 5-riser
                // flight and its landing are removed, then 3 is taken from the first flight,
                // leaving 15.
                while (decreasedRiser!=0)
                {
                     // Strictly greater so a flight never reaches zero; otherwise it and the last
                     // landing are dropped.
                     if(HalfFlights.Last().RisersCount>decreasedRiser)
                    {
                        HalfFlights.Last().RisersCount -= decreasedRiser;
                        HalfFlights.Last().Length = (HalfFlights.Last().RisersCount-1) * TreadWidth;
                        decreasedRiser = 0;

                    }
                    else
                    {
                        decreasedRiser -= HalfFlights.Last().RisersCount;
                        HalfFlights.RemoveAt(HalfFlights.Count - 1);
                        // With a single flight and no landings, removing everything would empty
                        // HalfLandings first and throw.
                        HalfLandings.RemoveAt(HalfLandings.Count - 1);
                    }
                }
            }
        }
        /// <summary>
        /// RiserHeight is computed from Height and RisersCount on every read, so there is no stored
        /// value to refresh.
        /// </summary>
        public void HeightChanged()
        {
        }
        public void TreadWidthChanged()
        {
            foreach (var flight in HalfFlights)
            {
                // The stored Length covers treads only and leaves out flats. FlightLength does not
                // read these lengths; it recomputes from TreadWidth itself.
                flight.Length = TreadWidth*(flight.RisersCount-1) ;
            }
        }
        public void WidthChanged()
        {
            // Total width splits into two flights plus the well; integer division drops odd
            // millimetres: (2500 - 0) / 2 = 1250.
            FlightWidth = (Width - WellWidth) / 2;
        }
        /// <summary>
        /// Example: Width 2500 and WellWidth 101 gives 2399 / 2 = 1199, so the two flights and the
        /// well total 2499.
        /// </summary>
        public void WellWidthChanged()
        {
            //梯井增加，则只需要减小梯段宽度
            FlightWidth = (Width - WellWidth) / 2;
        }
        /// <summary>
        /// Example: Width 2500 and FlightWidth 1200 gives WellWidth 100. This is the inverse of
        /// WidthChanged and WellWidthChanged.
        /// </summary>
        public void FlightWidthChanged()
        {
            //梯段宽度增加，则只需要减小梯井宽
            WellWidth = Width - FlightWidth * 2;
        }
        public void StartPositionChanged()
        {
            // The comparison is against the exact left option label from the StartPosition
            // options.
            if (StartPosition.Equals("左侧"))
            {
                IsUpstairFromLeft = true;
            }
            else
            {
                IsUpstairFromLeft = false;
            }
        }


        /// <summary>
        /// base.Copy applies the transform. For a mirror, the copy's plane origin is then moved
        /// back by Width along its own X axis, and the start side is reversed.
        /// </summary>
        public override SketchBaseInputDto Copy(Transform xform, bool isMirror)
        {
            var result = base.Copy(xform, isMirror);
            if (isMirror)
            {
                if (result is ScissorStairInputDTO data)
                {
                    // Plane is a value type in RhinoCommon, so the translated copy has to be
                    // assigned back to data.Plane for the shift to take effect.
                    var plane = new Plane(data.Plane);
                    plane.Translate(plane.XAxis * (-data.Width));
                    data.Plane = new Plane(plane);
                    // Mirroring also swaps which side the stair starts from, unlike the I-shaped
                    // stair.
                    data.IsUpstairFromLeft = !data.IsUpstairFromLeft;
                }
            }
            return result;
        }
    }
}
