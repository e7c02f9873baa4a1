using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    /// <summary>
    /// 垂直相机输出参数
    /// </summary>
    [Serializable]
    public class VerticalCameraInputDTO : DrawingCameraInputDTO
    {
        /// <summary>
        /// Vertical section camera. Unlike a horizontal camera, its view is bounded by floors and
        /// by offsets below and above them.
        /// </summary>
        public override PeldatroObjectType ObjectType => PeldatroObjectType.VerticalCamera;
        public override string DisplayName => "垂直相机";

        public override bool IsHorizontal => false;
        /// <summary>
        /// 视野高度
        /// </summary>
        [Field(Label = "视野高度", AllowInput = true, SortNo = 2, ReadOnly = true, DefaultValue = "0")]
        public int Height { get; set; }

        /// <summary>
        /// 视野下框高度
        /// </summary>
        [Field(Label = "视野下框相对底层高度", AllowInput = true, SortNo = 8, ReadOnly = false, DefaultValue = "-1500")]
        public int DownwardHeight { get; set; }
        /// <summary>
        /// 视野上框高度
        /// </summary>
        [Field(Label = "视野上框相对顶层高度", AllowInput = true, SortNo = 9, ReadOnly = false, DefaultValue = "1500")]
        public int UpwardHeight { get; set; }

        /// <summary>
        /// Backing field for FloorNameStrs. The getter fills it from the server only when no value
        /// has been set earlier.
        /// </summary>
        private string[] floorNameStr;
        /// <summary>
        /// The lock is static, so every instance shares it, and a slow fetch for one camera blocks
        /// floor loading for all the others.
        /// </summary>
        private static object lockObj = new object();

        /// <summary>
        ///  楼层
        /// </summary>

        [Field(Label = "楼层", GetOptionsName = nameof(GetAllFloors),
            SortNo = 20, AllowInput = false, FieldSelectType = FieldSelectType.MultiSelect, ReadOnly = false, OnChangedMethod = "OnSelectdFloorChanged")]
        public string[] FloorNameStrs
        {
            // Reading the property can trigger an HTTP request the first time, or whenever
            // AllFloorInfo is empty.
            get
            {
                InitFloorData();
                return floorNameStr;
            }
            set
            {
                floorNameStr = value;
            }
        }
        /// <summary>
        /// 楼层Ids
        /// </summary>
        public List<long> FloorIds { get; set; }

        /// <summary>
        /// 所有楼层
        /// </summary>
        public List<DrawingCameraFloorInfoDataDto> AllFloorInfo { get; set; }

        /// <summary>
        /// Option source for the floor picker. Calling it fetches the floor data first, so
        /// AllFloorInfo is filled before Select runs.
        /// </summary>
        public string[] GetAllFloors()
        {
            InitFloorData();
            return AllFloorInfo.Select(a => a.Name).ToArray();
        }

        /// <summary>
        /// Loads the floors once. A server that returns no floors leaves AllFloorInfo empty, so
        /// every later read fetches again.
        /// </summary>
        private void InitFloorData()
        {
            lock (lockObj)
            {

                if (AllFloorInfo == null || !AllFloorInfo.Any())
                {
                    // Uses the current Id and DrawingId, so they must be set before the first
                    // read; a later change does not refetch once floors are loaded.
                    var floorDto = PeldatroClientCommunication.HttpGet<DrawingCameraFloorInfoDto>($"/documentation/sheetset/camerafloorinfo/get?id={Id}&drawingId={DrawingId}");
                    // Without an earlier selection, the selected names and FloorIds both come from
                    // CurrentEffectFloorInfoData in the same order, so the two stay aligned after a load.
                    // An earlier selection is kept and FloorIds are rebuilt from it.
                    AllFloorInfo = floorDto.AllFloorInfoData;
                    if (floorNameStr == null)
                    {
                        floorNameStr = floorDto.CurrentEffectFloorInfoData.Select(x => x.Name).ToArray();
                        FloorIds = floorDto.CurrentEffectFloorInfoData.Select(x => x.Id).ToList();
                    }
                    else
                    {
                        OnSelectdFloorChanged();
                    }

                }
            }
        }


        /// <summary>
        /// 楼层发生变化时，更新楼层Ids
        /// </summary>
        public void OnSelectdFloorChanged()
        {

            // Rebuilds FloorIds from the chosen names, matched by name in the order of
            // AllFloorInfo. Floors sharing a name are all selected, and names not in AllFloorInfo
            // are dropped.
            FloorIds = AllFloorInfo.Where(f => floorNameStr.Contains(f.Name)).Select(f => f.Id).ToList();      
        }

    }
}
