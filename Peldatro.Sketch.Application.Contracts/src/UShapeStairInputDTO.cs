/*
 * Property-window input for a U-shaped return stair. It keeps two views in step: the grid rows
 * FlightSettingsView and LandingSettingsView, and the Flights and Landings lists rebuilt from
 * them. Each flight's Length is (RisersCount - 1) * TreadWidth + PreFlatLength + PostFlatLength.
 * The handlers named in the attributes balance total width, well width and flight width, spread
 * the total riser count over the flights, and resize all four lists together when the flight count
 * changes. The mirroring copy shifts the plane origin across the stair width and swaps the start
 * side.
 */
using System;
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
    [Serializable]
    public class UShapeStairInputDTO : StairBaseInputDTO
    {

        public override PeldatroObjectType ObjectType => PeldatroObjectType.UShapeStair;
        public override Discipline Discipline => Discipline.Architecture;
        public override string DisplayName => " U型往返楼梯";

        /// <summary>
        /// 生成的踏步数量
        /// </summary>
        [Field(Label = "踏高总数", GroupName = "楼梯高度", SortNo = 4, GroupSortNo = 2, OnChangedMethod = nameof(RisersCountChanged),DefaultValue =20)]
        public int RisersCount { get; set; } = 20;

        /// <summary>
        /// 踏步宽度
        /// </summary>
        [Field(Label = "踏步宽度", AllowInput = true, OnChangedMethod = nameof(TreadWidthChanged), GroupName = "楼梯高度", SortNo = 6, GroupSortNo = 2, DefaultValue = 300)]
        public override int TreadWidth { get; set; } = 300;

        /// <summary>
        /// 楼梯宽度
        /// </summary>
        [Field(Label = "楼梯总宽", AllowInput = true, OnChangedMethod = nameof(WidthChanged), GroupName = "楼梯宽度", SortNo = 1, GroupSortNo = 3,DefaultValue =2500)]
        public override int Width { get; set; } = 2500;

        [Field(Label = "底标高（相对）", AllowInput = false, ReadOnly = false, GroupName = "楼梯高度", SortNo = 3, GroupSortNo = 2,DefaultValue =0)]
        public override int BottomHeight { get; set; }
        /// <summary>
        /// 梯井宽度
        /// </summary>
        [Field(Label = "梯井宽度", AllowInput = true, OnChangedMethod = nameof(WellWidthChanged), GroupName = "楼梯宽度", SortNo = 2, GroupSortNo = 3,DefaultValue =0)]
        public int WellWidth { get; set; } = 0;

        /// <summary>
        /// 梯段宽度
        /// </summary>
        [Field(Label = "梯段宽度", AllowInput = true, OnChangedMethod = nameof(FlightWidthChanged), GroupName = "楼梯宽度", SortNo = 3, GroupSortNo = 3,DefaultValue =1250)]
        public int FlightWidth { get; set; } = 1250;

        /// <summary>
        /// 踏步高度
        /// </summary>
        [Field(Label = "踏步高度", AllowInput = false, ReadOnly = true, GroupName = "楼梯高度", SortNo = 5, GroupSortNo = 2)]
        public override double RiserHeight => Math.Round(Height * 1.0 / RisersCount, 2);


        /// <summary>
        /// 梯段数量
        /// </summary>
        [Field(Label = "梯段数量", AllowInput = true, Min = "2", Max = "4", OnChangedMethod = nameof(FlightsCountChanged), GroupName = "梯段管理", SortNo = 1, GroupSortNo = 5,DefaultValue =2)]
        public override int FlightsCount { get; set; } = 2;

        /// <summary>
        /// 选择的方式
        /// </summary>
        [FieldCheck(Label = "起步位置", IsMultiCheck = false, GroupName = "梯段管理", SortNo = 2, GroupSortNo = 5, Options = new[] { "左侧", "右侧" }, OnChangedMethod = nameof(StartPositionChanged))]
        public string StartPosition { get; set; } = "左侧";

        /// <summary>
        /// 界面可操作的属性集合
        /// </summary>
        [PropertyWindowGrid(GroupName = "梯段", IsUserChangeRow = false, RowPrefix = "梯段", SortNo = 1, GroupSortNo = 6, IsUpdateInput = true, OnChangedMethod = nameof(FlightSettingsViewChanged), IsInputHistoryValue = true)]
        public List<FlightSetting> FlightSettingsView { get; set; } = new List<FlightSetting>() { new FlightSetting() { RisersCount = 10, PreFlatLength = 0, PostFlatLength = 0 }, new FlightSetting() { RisersCount = 10, PreFlatLength = 0, PostFlatLength = 0 } };

        /// <summary>
        /// 界面可操作的属性集合
        /// </summary>
        [PropertyWindowGrid(GroupName = "平台", IsUserChangeRow = false, RowPrefix = "平台", SortNo = 1, GroupSortNo = 7, IsUpdateInput = true, OnChangedMethod = nameof(LandingSettingsViewChanged), IsInputHistoryValue = true)]
        public List<LandingSetting> LandingSettingsView { get; set; } = new List<LandingSetting>() { new LandingSetting() { Depth = 1350 }, new LandingSetting() { Depth = 1350 } };
        /// <summary>
        /// 起步位置是否是左侧
        /// </summary>
        public bool IsUpstairFromLeft { get; set; } = true;
        /// <summary>
        /// 梯段参数
        /// </summary>
        public List<StraightFlightDTO> Flights { get; set; } = new List<StraightFlightDTO>();
        /// <summary>
        /// 休息平台参数
        /// </summary>
        public List<RectangleLandingDTO> Landings { get; set; } = new List<RectangleLandingDTO>();

        public UShapeStairInputDTO() : base()
        {
            // These two flights match the two default FlightSettingsView rows. Property
            // initializers run before this body, so TreadWidth is already 300 and Length is 9 *
            // 300 = 2700: the length rule for 10 risers with no flats.
            Flights.Add(new StraightFlightDTO() { RisersCount = 10, PreFlatLength = 0, PostFlatLength = 0, Length = 9 * TreadWidth });
            Flights.Add(new StraightFlightDTO() { RisersCount = 10, PreFlatLength = 0, PostFlatLength = 0, Length = 9 * TreadWidth });
            // Two landings of depth 1350 match the two default LandingSettingsView rows, so
            // landings start one-to-one with flights.
            Landings.Add(new RectangleLandingDTO() { Depth = 1350 });
            Landings.Add(new RectangleLandingDTO() { Depth = 1350 });
        }

        [Field(Label = "楼梯总长", AllowInput = false, ReadOnly = true, GroupName = "楼梯长度", SortNo = 1, GroupSortNo = 4)]
        public double Length { get; set; }
        #region 事件
        /// <summary>
        /// 楼梯总高改变
        /// </summary>
        public void HeightChanged()
        {
        }
        /// <summary>
        /// 踏步宽度的改变
        /// </summary>
        public void TreadWidthChanged()
        {
            foreach (StraightFlightDTO flightDto in this.Flights)
            {
                // Recomputes every flight's length for the new tread. For example, 10 risers at
                // tread 280 with a front flat of 300 give 280 * 9 + 300 = 2820. The grid rows hold
                // no lengths, so they stay as they are.
                flightDto.Length = this.TreadWidth * (flightDto.RisersCount - 1) + flightDto.PostFlatLength + flightDto.PreFlatLength;
            }
        }
        /// <summary>
        /// 楼梯总宽的改变
        /// </summary>
        public void WidthChanged()
        {
            // Integer division splits what the well leaves into two equal flights and drops any
            // odd unit. For example, Width 2501 with WellWidth 0 gives 1250.
            FlightWidth = (Width - WellWidth) / 2;
        }
        /// <summary>
        /// 梯井宽度的改变
        /// </summary>
        public void WellWidthChanged()
        {
            // Same rule as WidthChanged, so changing either the total width or the well width
            // keeps the well and resizes the flights.
            FlightWidth = (Width - WellWidth) / 2;

        }
        /// <summary>
        /// 梯段宽度的改变
        /// </summary>
        public void FlightWidthChanged()
        {
            // Here the flights stay fixed and the well takes the rest, e.g. Width 2500 with
            // FlightWidth 1300 gives -100.
            WellWidth = Width - FlightWidth * 2;
        }
        /// <summary>
        /// 踏步数量的改变
        /// </summary>
        public void RisersCountChanged()
        {
            // Every flight but the last gets the same integer share, and the last takes the
            // remainder, e.g. 20 risers over 3 flights give 6, 6 and 8. FlightsCount must be
            // non-zero or this division throws.
            var risersPerFlight = RisersCount / FlightsCount;
            var lastFlightRisers = RisersCount - risersPerFlight * (FlightsCount - 1);
            // The shares are written to the FlightSettingsView rows, whose count can differ from
            // FlightsCount. The last row always receives lastFlightRisers.
            for (int i = 0; i < this.FlightSettingsView.Count; i++)
            {
                if (i == this.FlightSettingsView.Count - 1)
                    this.FlightSettingsView[i].RisersCount = lastFlightRisers;
                else
                    this.FlightSettingsView[i].RisersCount = risersPerFlight;
            }
            // Flights are rebuilt as new objects, so any Plane on the previous flights is not
            // carried over. FlightsCount is then reset to the row count.
            this.Flights = FlightSettingsView.Select(x => new StraightFlightDTO() { RisersCount = x.RisersCount, PreFlatLength = x.PreFlatLength, PostFlatLength = x.PostFlatLength, Length = (x.RisersCount - 1) * TreadWidth + x.PreFlatLength + x.PostFlatLength }).ToList();
            FlightsCount = Flights.Count;
        }
        /// <summary>
        /// 梯段数量的改变
        /// </summary>
        public void FlightsCountChanged()
        {
            // All four lists grow or shrink together, keeping flights, landings and their grid
            // rows one-to-one. Each added flight gets 10 risers, no flats and Length 9 *
            // TreadWidth, and each added landing gets depth 1350.
            if (FlightsCount > FlightSettingsView.Count)
            {
                for (int i = FlightSettingsView.Count; i < FlightsCount; i++)
                {
                    FlightSettingsView.Add(new FlightSetting() { RisersCount = 10, PreFlatLength = 0, PostFlatLength = 0 });
              
                    Flights.Add(new StraightFlightDTO() { RisersCount = 10, PostFlatLength = 0, PreFlatLength = 0, Length = 9 * TreadWidth });

                    LandingSettingsView.Add(new LandingSetting() { Depth = 1350 });
                   
                    Landings.Add(new RectangleLandingDTO() { Depth = 1350 });
                }
            }
            else if (FlightsCount < FlightSettingsView.Count)
            {
                // Removal trims every list from index FlightsCount onward. Flights,
                // LandingSettingsView and Landings must be at least as long as FlightSettingsView,
                // or RemoveRange throws.
                int dićount = FlightSettingsView.Count - FlightsCount;
                FlightSettingsView.RemoveRange(FlightsCount, dićount);
                Flights.RemoveRange(FlightsCount, dićount);
                LandingSettingsView.RemoveRange(FlightsCount, dićount);
                Landings.RemoveRange(FlightsCount, dićount);
            }
            // The total is recomputed from the rows, e.g. growing from two 10-riser flights to
            // three gives RisersCount 30.
            RisersCount = FlightSettingsView.Sum(x => x.RisersCount);
     
        }

        /// <summary>
        /// 界面操作的属性发生变化
        /// </summary>
        /// <param name="value"></param>
        public void FlightSettingsViewChanged(List<object> value)
        {
            // Every incoming row must be a FlightSetting, or the cast throws InvalidCastException.
            var flightSettings = value.ConvertAll(s => (FlightSetting)s);
            var flightsTCount = flightSettings.Sum(t => t.RisersCount);
            var flightSttingsCount = FlightSettingsView.Sum(t => t.RisersCount);
            // Rebalancing runs only when the total riser count changes. Otherwise Flights is
            // simply rebuilt from FlightSettingsView as it stands.
            if (flightsTCount != flightSttingsCount)
            {
                for (int i = 0; i < flightSettings.Count; i++)
                {
                    // Rows are compared with FlightSettingsView index by index, and only the first
                    // differing row is handled before the break.
                    if (flightSettings[i].RisersCount != FlightSettingsView[i].RisersCount)
                    {
                        // A single-row grid skips this, because the neighbour lookup needs a row
                        // at i + 1 or i - 1.
                        if (flightSettings.Count > 1)
                        {
                            // The neighbour is the next row, or the previous one when the changed
                            // row is last. Its candidate count is its current count plus the
                            // changed row's difference.
                            int otherVlaue = i < FlightSettingsView.Count - 1 ? FlightSettingsView[i + 1].RisersCount + (flightSettings[i].RisersCount - FlightSettingsView[i].RisersCount) : FlightSettingsView[i - 1].RisersCount + (flightSettings[i].RisersCount - FlightSettingsView[i].RisersCount);
                            // A positive candidate is written to the neighbour. Zero or less makes
                            // the incoming rows replace FlightSettingsView as a whole.
                            if (otherVlaue > 0)
                            {
                                if (i < FlightSettingsView.Count - 1)
                                {
                                    FlightSettingsView[i + 1].RisersCount = otherVlaue;
                                }
                                else
                                {
                                    FlightSettingsView[i - 1].RisersCount = otherVlaue;
                                }
                            }
                            else
                            {
                                FlightSettingsView = flightSettings;
                            }
                            break;
                        }
                    }
                }
            }
            // Flights is cleared and refilled rather than patched, so it matches
            // FlightSettingsView in count and order, with lengths from the current TreadWidth.
            this.Flights.Clear();
            foreach (var item in this.FlightSettingsView)
            {
                this.Flights.Add(new StraightFlightDTO() { RisersCount = item.RisersCount, PreFlatLength = item.PreFlatLength, PostFlatLength = item.PostFlatLength, Length = (item.RisersCount - 1) * this.TreadWidth + item.PreFlatLength + item.PostFlatLength });
            }
        }
        /// <summary>
        /// 界面操作的属性发生变化
        /// </summary>
        /// <param name="value"></param>
        public void LandingSettingsViewChanged(List<object> value)
        {
            // Landings are rebuilt from the grid rows with Depth alone, so Width and Plane on the
            // previous landings are not kept.
            this.Landings.Clear();
            foreach (var item in this.LandingSettingsView)
            {
                this.Landings.Add(new RectangleLandingDTO() { Depth = item.Depth });
            }
        }

        public void StartPositionChanged()
        {
            // Only the exact option 左侧 selects a left start; 右侧 or any other string selects the
            // right. A null StartPosition throws here.
            if (this.StartPosition.Equals("左侧"))
            {
                this.IsUpstairFromLeft = true;
            }
            else
            {
                this.IsUpstairFromLeft = false;
            }
        }

        private bool IsNew()
        {
            return this.Id == 0;
        }

        /// <summary>
        /// 转移构造函数
        /// </summary>
        /// <param name="xform"></param>
        /// <param name="isMirror"></param>
        public override SketchBaseInputDto Copy(Transform xform, bool isMirror)
        {
            var newModel = base.Copy(xform, isMirror) as UShapeStairInputDTO;
            if (isMirror)
            {
                if (newModel != null)
                {
                    // StairBaseInputDTO.Copy has already reversed the X axis at this point.
                    // Shifting by -Width along the new X axis therefore moves the origin Width
                    // along the pre-mirror X direction. Plane is a value type, so the shifted copy
                    // is assigned back.
                    var originPlane = new Plane(newModel.Plane);
                    originPlane.Translate(originPlane.XAxis * -newModel.Width);
                    newModel.Plane = new Plane(originPlane);
                    // Mirroring swaps the side the stair starts from.
                    newModel.IsUpstairFromLeft = !newModel.IsUpstairFromLeft;
                }
            }
            return newModel;
        }
        #endregion
    }
}
