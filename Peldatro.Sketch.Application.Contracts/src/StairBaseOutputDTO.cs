using Peldatro.Abstract.Enum;
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Geometry;
using Newtonsoft.Json;
using Rhino.Geometry;
using System.Collections.Generic;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
   /// <summary>
   /// Stored stair results. Width minus FlightWidth*2 gives the well width when the input is
   /// rebuilt.
   /// </summary>
   public abstract class StairBaseOutputDTO : ExtrudableSketchBaseOutputDTO
    {
        /// <summary>
        /// 楼梯计算平面
        /// </summary>
        public Plane Plane { get; set; }
        /// <summary>
        /// 楼梯宽度
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// 梯段宽度
        /// </summary>
        public int FlightWidth { get; set; }
        /// <summary>
        /// 踏步高度[mm]
        /// </summary>
        public double RiserHeight { get; set; }
        /// <summary>
        /// 构件id 
        /// </summary>
        public long InstanceId { get; set; }
        /// <summary>
        /// 踏步宽度
        /// </summary>
        public int TreadWidth { get; set; }
        /// <summary>
        /// 梯段总数
        /// </summary>
        public int FlightsCount { get; set; }
        /// <summary>
        /// 后部平台长度
        /// </summary>
        public int PostFlatLength { get; set; }
        /// <summary>
        /// 梯段长度
        /// </summary>
        public int Length { get; set; }
        /// <summary>
        /// 梯段栏杆id
        /// </summary>
        public List<long> StairRailIds { get; set; }
        /// <summary>
        /// 上层标准层id
        /// </summary>
        public long UpTypicalFloorId { get; set; }
        /// <summary>
        /// 梯段栏杆最小间隔踏步数
        /// </summary>
        public int MinInterval { get; set; }


        /// <summary>
        /// 栏杆（方式）
        /// </summary>
        public string RailingSetMode { get; set; }
        /// <summary>
        /// 栏杆定位：向内移动的距离
        /// </summary>
        public int RailOffDistance { get; set; }
        /// <summary>
        /// 栏杆高度
        /// </summary>
        public int StumpHeight { get; set; }
        /// <summary>
        /// 底部栏板id
        /// </summary>
        public long InsideBottomRailingId { get; set; }
        /// <summary>
        /// This is the outer side bottom panel paired with the inner one above.
        /// </summary>
        public long OutSideBottomRailingId { get; set; }
        /// <summary>
        /// 顶部扶手id
        /// </summary>
        public long InsideTopRailingId { get; set; }
        /// <summary>
        /// This is the outer side top handrail paired with the inner one above.
        /// </summary>
        public long OutSideTopRailingId { get; set; }
    }
}
