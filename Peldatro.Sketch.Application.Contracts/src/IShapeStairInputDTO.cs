/*
 * Holds the editable settings of a straight stair made of several flights joined by landings, and
 * keeps two sets of lists in step: the grid rows FlightSettingsView and LandingSettingsView, and
 * the Flights and Landings DTO lists built from them. Each change handler reads the edited
 * property or grid, adjusts the rows, then rebuilds or patches the DTO lists so that flight i
 * lines up with landing i. A flight's length is TreadWidth times (risers minus one) plus its two
 * flat lengths, and RiserHeight is Height divided by the riser total. Copy adds a shift of the
 * placement plane for mirrored copies.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Shared.Application.Contracts.Dtos;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    [Serializable]
    public class IShapeStairInputDTO : StairBaseInputDTO
    {
        public override PeldatroObjectType ObjectType => PeldatroObjectType.IShapeStair;
        public override Discipline Discipline => Discipline.None;

        public override string DisplayName => "I型直跑楼梯";

        [Field(
            Label = "底标高（相对）",
            AllowInput = false,
            ReadOnly = false,
            GroupName = "楼梯高度",
            SortNo = 3,
            GroupSortNo = 2)]
        public override int BottomHeight { get ; set; } = 0;

        /// <summary>
        /// Editing it runs RisersCountChanged, which spreads the difference over the flights;
        /// FlightsCountChanged writes _risersCount directly instead of going through this setter.
        /// </summary>
        [Field(
            Label = "踏高总数",
            GroupName = "楼梯高度",
            SortNo = 4,
            GroupSortNo = 2,
            OnChangedMethod="RisersCountChanged")]
        /// <summary>
        /// 踏高总数
        /// </summary>
        public int RisersCount
        {
            get => _risersCount;
            set => _risersCount = value;
        }

        /// <summary>
        /// Shown read-only, because the handlers below recompute it as Height / RisersCount, so the
        /// 300 default lasts only until one of them runs.
        /// </summary>
        [Field(
            Label = "踏步高度",
            AllowInput=false,
            ReadOnly =true,
            GroupName = "楼梯高度",
            SortNo = 5,
            GroupSortNo = 2)]
        /// <summary>
        /// 踏步高度
        /// </summary>
        public override double RiserHeight { get ; set ; } = 300;

        /// <summary>
        /// Editing it runs TreadWidthChanged, which recomputes the Length of each flight DTO.
        /// </summary>
        [Field(
            Label = "踏步宽度",
            AllowInput = true,
            OnChangedMethod = "TreadWidthChanged",
            GroupName = "楼梯高度",
            SortNo = 6,
            GroupSortNo = 2)]
        /// <summary>
        /// 踏步宽度
        /// </summary>
        public override int TreadWidth { get  ; set ; } = 300;

        [Field(
            Label = "楼梯/梯段宽度",
            AllowInput = true,
            OnChangedMethod="WidthChanged",
            GroupName = "楼梯宽度",
            SortNo = 1,
            GroupSortNo =3)]
        /// <summary>
        /// 楼梯宽
        /// </summary>
        public override int Width { get ; set ; } = 1200;

        [Field(
            Label = "楼梯总长",
            AllowInput = false,
            ReadOnly=true,
            GroupName = "楼梯长度",
            SortNo = 1,
            GroupSortNo = 4)]
        /// <summary>
        /// 楼梯总长
        /// </summary>
        public double Length { get ; set ; } = 0;

        /// <summary>
        /// Default 10 equals the riser count of the single default flight row.
        /// </summary>
        private int _risersCount = 10;
        private List<StraightFlightDTO> _flights = new List<StraightFlightDTO>();
        private List<RectangleLandingDTO> _landings = new List<RectangleLandingDTO>();

        /// <summary>
        /// Replaces the empty initialised lists with one 10-riser flight without flats and one
        /// 1350-deep landing, matching the default grid rows, RisersCount 10 and FlightsCount 1.
        /// </summary>
        public IShapeStairInputDTO()
        {
            _flights = new List<StraightFlightDTO>() { new StraightFlightDTO() { RisersCount = 10, PreFlatLength = 0, PostFlatLength = 0 } };
            _landings = new List<RectangleLandingDTO>() { new RectangleLandingDTO() { Depth = 1350 } };
        }

        /// <summary>
        /// Editing it runs FlightsCountChanged, which adds or trims trailing flights and landings.
        /// </summary>
        [Field(
            Label ="梯段数量",
            AllowInput = true,
            Min ="2",
            Max ="4",
            OnChangedMethod ="FlightsCountChanged",
            GroupName ="梯段管理",
            SortNo = 1,
            GroupSortNo = 5)]
        /// <summary>
        /// 当前该I型楼梯中包含几个直跑的梯段
        /// </summary>
        public override int FlightsCount { get ; set ; } = 1;

        /// <summary>
        /// StartPositionChanged keeps IsUpstairFromLeft in step with this: the exact text 左侧 means
        /// left, and any other value means right.
        /// </summary>
        [FieldCheck(
            Label = "起步位置",
            IsMultiCheck = false,
            GroupName = "梯段管理",
            SortNo = 1,
            GroupSortNo = 5,
            Options = new[] { "左侧", "右侧" },
            OnChangedMethod = "StartPositionChanged"
            )]
        public string StartPosition { get; set; } = "左侧";

        /// <summary>
        /// 是否从左侧起步
        /// </summary>
        public bool IsUpstairFromLeft { get; set; }= true;

        /// <summary>
        /// Each row holds one flight's riser count and its pre and post flat lengths, and row i
        /// corresponds to Flights[i].
        /// </summary>
        [PropertyWindowGrid(
            GroupName = "梯段",
            IsUserChangeRow = false,
            RowPrefix = "梯段",
            SortNo = 1,
            GroupSortNo = 6,
            IsUpdateInput = true,
            OnChangedMethod = "FlightSettingsViewChanged",
            IsInputHistoryValue = true)]
        /// <summary>
        /// 用于分配踏步
        /// </summary>
        public List<FlightSetting> FlightSettingsView { get; set; } = new List<FlightSetting>() { new FlightSetting() { RisersCount = 10, PreFlatLength = 0, PostFlatLength = 0 } };

        /// <summary>
        /// 梯段管理的第二行数据绑定
        /// </summary>
        [PropertyWindowGrid(
            GroupName = "平台",
            IsUserChangeRow = false,
            RowPrefix = "平台",
            SortNo = 1,
            GroupSortNo = 7,
            IsUpdateInput = true,
            OnChangedMethod = "LandingSettingsViewChanged",
            IsInputHistoryValue = true)]
        public List<LandingSetting> LandingSettingsView { get; set; }=new List<LandingSetting>() { new LandingSetting() { Depth = 1350 } };

        public void HeightChanged()
        {
            // For example, a Height of 3000 over 10 risers gives 300.
            RiserHeight = Height / RisersCount;
        }
        public void TreadWidthChanged()
        {
            // Only the DTOs get the new length, because FlightSetting rows carry no length; 10
            // risers at tread 300 with no flats give 300 × 9 = 2700.
            foreach (var flight in Flights)
            {
                flight.Length = TreadWidth * (flight.RisersCount - 1) + flight.PostFlatLength + flight.PreFlatLength;
            }
        }
        public void WidthChanged()
        {
            //梯井不会动
        }

        /// <summary>
        /// Surplus risers go onto the last flight, spilling into new flights of at most 18 risers
        /// each. A deficit is taken from the last flights backwards, removing any flight it empties
        /// together with its landing.
        /// </summary>
        public void RisersCountChanged()
        {
            int sum = FlightSettingsView.Sum(x => x.RisersCount);
            // A total equal to the current sum, or zero or below, is reset to the sum of the rows,
            // and nothing else changes, not even RiserHeight or the flight DTOs.
            if (RisersCount==sum||RisersCount <= 0)
            {
                RisersCount = sum;
                return;
            }
            if (RisersCount > sum)
            {
                //为了避免踏步过大，最多设置18，且可视化不再进一步增加踏步数
                var lastFlightSetting = FlightSettingsView.Last();

                // This branch applies when the last flight can take the whole surplus and stay at
                // 18 or fewer; for example, last flight 10 plus surplus 6 gives 16.
                if (18 - lastFlightSetting.RisersCount >= RisersCount - sum)
                {
                    //直接赋值
                    FlightSettingsView[FlightSettingsView.Count - 1].RisersCount += RisersCount - sum;
                }
                else
                {
                    //如果新增段过多，则需要多创建几段
                    int addLastStep = 18 - lastFlightSetting.RisersCount;
                    FlightSettingsView[FlightSettingsView.Count - 1].RisersCount += addLastStep;
                    // Example: rows [10] and a new total of 40 top the last row up by 8 to 18,
                    // which leaves 22. That gives one new 18-riser flight here and a 4-riser
                    // flight from the remainder, so [18, 18, 4]. Each new flight also gets a
                    // 1350-deep landing in both landing lists.
                    int addCirclesCount = (RisersCount - sum - addLastStep) / 18;
                    for (int i = 0; i < addCirclesCount; i++)
                    {
                        FlightSettingsView.Add(new FlightSetting() { RisersCount = 18, PreFlatLength = 0, PostFlatLength = 0 });
                        LandingSettingsView.Add(new LandingSetting() { Depth = 1350 }) ;
                        _landings.Add(new RectangleLandingDTO() { Depth=1350 });
                    }
                    int addRemains = (RisersCount - sum - addLastStep) % 18;
                    if (addRemains != 0)
                    {
                        FlightSettingsView.Add(new FlightSetting() { RisersCount = addRemains, PreFlatLength = 0, PostFlatLength = 0 });
                        LandingSettingsView.Add(new LandingSetting() { Depth = 1350 });
                        _landings.Add(new RectangleLandingDTO() { Depth = 1350 });
                    }

                }
            }
            else
            {
                int decreasedRiser = sum-RisersCount;
                // Example: rows [18, 18, 4] and a new total of 20 remove the 4-riser flight and
                // its landing, which leaves 16 to take; the next flight then drops from 18 to 2,
                // giving [18, 2]. A flight whose count equals exactly what is left to take is
                // removed, not left at zero.
                while (decreasedRiser != 0)
                {
                        int last = FlightSettingsView.Count - 1;
                        if (FlightSettingsView[last].RisersCount > decreasedRiser)
                        {
                            FlightSettingsView[last].RisersCount -= decreasedRiser;
                            decreasedRiser = 0;

                        }
                        else
                        {
                            decreasedRiser -= FlightSettingsView[last].RisersCount;
                            FlightSettingsView.RemoveAt(last);
                            LandingSettingsView.RemoveAt(last);
                            _landings.RemoveAt(last);
                        }   
                }
            }
            //随着踏步数量的变化，flight的踏步数也要重新计算
            _flights = FlightSettingsView.Select(x => new StraightFlightDTO() { RisersCount = x.RisersCount, PreFlatLength = x.PreFlatLength, PostFlatLength = x.PostFlatLength, Length = (x.RisersCount - 1) * TreadWidth + x.PreFlatLength + x.PostFlatLength }).ToList();
            // FlightsCount follows from the rebuilt DTO list, and RiserHeight follows from the new
            // total.
            FlightsCount = _flights.Count;
            RiserHeight = Height / RisersCount;
        }

       
        /// <summary>
        /// Adds or removes trailing entries so that the grid rows, flight DTOs and both landing
        /// lists all reach FlightsCount, then recomputes the riser total from the rows.
        /// </summary>
        public void FlightsCountChanged()
        {
            // Zero or below resets to the current row count, so nothing is added or removed.
            if (FlightsCount <= 0)
            {
                FlightsCount = FlightSettingsView.Count;
            }
            if (FlightsCount > FlightSettingsView.Count)
            {
                //如果数量增多
                for (int i =FlightSettingsView.Count;i<FlightsCount;i++)
                {
                    // New flights have 10 risers, no flats and a length of 9 × TreadWidth, which
                    // is 2700 at tread 300, and each comes with a 1350-deep landing.
                    FlightSettingsView.Add(new FlightSetting() { RisersCount = 10, PreFlatLength = 0, PostFlatLength = 0 });
                    _flights.Add(new StraightFlightDTO() { RisersCount = 10,PostFlatLength=0,PreFlatLength=0,Length=9*TreadWidth });
                    LandingSettingsView.Add(new LandingSetting() { Depth = 1350 });
                    _landings.Add(new RectangleLandingDTO() { Depth = 1350 });
                }
                _risersCount = FlightSettingsView.Sum(x => x.RisersCount);
            }
            else if (FlightsCount < FlightSettingsView.Count)
            {
                //如果数量减少
                int num = FlightSettingsView.Count - FlightsCount;
                // Removal always takes from the end; going from 4 flights to 2 drops the flights
                // and landings at indices 2 and 3.
                FlightSettingsView.RemoveRange(FlightsCount, num);
                _flights.RemoveRange(FlightsCount, num);
                LandingSettingsView.RemoveRange(FlightsCount, num);
                _landings.RemoveRange(FlightsCount, num);
                _risersCount = FlightSettingsView.Sum(x => x.RisersCount);
            }
            RiserHeight = Height / RisersCount;
        }

        /// <summary>
        /// When the edited riser total differs from the stored total, this finds the first row
        /// whose count changed and adjusts a neighbouring row, then rebuilds the flight DTOs from
        /// FlightSettingsView.
        /// </summary>
        public void FlightSettingsViewChanged(List<object> value)
        {
            //因为为了能保证
            //2.所有梯段踏步数之和保持不变
            //将用户更改的当前FlightSettings，全部强制转换为List<FlightSetting>格式
            var tFlightSetting = value.ConvertAll(s => (FlightSetting)s);
            var tRisersCount = tFlightSetting.Sum(t => t.RisersCount);
            //与全局踏步总数不一样，需要重新计算一遍
            var risersCount = FlightSettingsView.Sum(t => t.RisersCount);
            if (tRisersCount != risersCount)
            {
                //如果发生变化，则需要将下一个梯段或者上一个梯段进行更改
                for (int i = 0; i < tFlightSetting.Count; i++)
                {
                    if (tFlightSetting[i].RisersCount != FlightSettingsView[i].RisersCount)
                    {
                        if (tFlightSetting.Count == 1)
                        {
                            FlightSettingsView = tFlightSetting;
                        }
                        else
                        {
                            //调整下一级则有可能导致超出上下限，不可操作
                            int newStep = i < FlightSettingsView.Count - 1 ? FlightSettingsView[i + 1].RisersCount + (tFlightSetting[i].RisersCount - FlightSettingsView[i].RisersCount) :
                                FlightSettingsView[i - 1].RisersCount + (tFlightSetting[i].RisersCount - FlightSettingsView[i].RisersCount);
                            // The neighbour is the next row, or the previous row when the edited
                            // row is last, and its new count is its current count plus the edited
                            // row's change. For example, stored [10, 8] edited to [12, 8] writes 8
                            // + 2 = 10 into row 1.
                            if (newStep > 0)
                            {
                                if (i < FlightSettingsView.Count - 1)
                                {
                                    FlightSettingsView[i + 1].RisersCount = newStep;
                                }
                                else
                                {
                                    FlightSettingsView[i - 1].RisersCount = newStep;
                                }
                            }
                            else
                            {
                                // If the neighbour would fall to zero or below, the edited rows
                                // replace FlightSettingsView wholesale.
                                FlightSettingsView = tFlightSetting;
                            }
                        }
                        break;
                    }
                }
            }
            // This rebuilds from FlightSettingsView, not from the argument, so when the totals
            // match none of the argument's values are copied.
            _flights.Clear();
            foreach (var t in FlightSettingsView)
            {
                _flights.Add(new StraightFlightDTO() { RisersCount = t.RisersCount, PreFlatLength = t.PreFlatLength, PostFlatLength = t.PostFlatLength, Length = (t.RisersCount - 1) * TreadWidth + t.PreFlatLength + t.PostFlatLength });
            }
        }

        /// <summary>
        /// 将表格的值赋给踏余量
        /// </summary>
        /// <param name="value"></param>
        public void LandingSettingsViewChanged(List<object> value)
        {
            // Reads LandingSettingsView, not the argument, and creates fresh DTOs that carry only
            // Depth, so the Plane and Width of the earlier landing DTOs are not kept.
            _landings.Clear();
            foreach(LandingSetting landing in LandingSettingsView)
            {
                _landings.Add (new RectangleLandingDTO() { Depth = landing.Depth });
            }
        }
        public void StartPositionChanged()
        {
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
        /// The getters return the backing lists themselves, so the handlers and callers share one
        /// instance; the setters replace a list without touching the grid rows.
        /// </summary>
        public List<StraightFlightDTO> Flights { get { return _flights; } set { _flights = value; } }
        public List<RectangleLandingDTO> Landings { get { return _landings; } set { _landings = value; } }

        public override SketchBaseInputDto Copy(Transform xform, bool isMirror)
        {
            var result=base.Copy(xform, isMirror);
            // For a mirrored copy of this type, the plane origin moves a full Width against its
            // own X axis, which is 1200 units at the default width; any other result is returned
            // as the base made it.
            if (isMirror)
            {
                if (result is IShapeStairInputDTO data)
                {
                    var plane = new Plane(data.Plane);
                    plane.Translate(plane.XAxis * (-data.Width));
                    data.Plane = new Plane(plane);
                }
            }
            return result;
        }
    }
}
