/*
 * Groups two lists of floor info entries for a camera: every available entry, and the entries that
 * apply to the current model.
 */
using System.Collections.Generic;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    public class DrawingCameraFloorInfoDto
    {
        public DrawingCameraFloorInfoDto() { }
        /// <summary>
        /// 全部的楼栋数据
        /// </summary>
        public List<DrawingCameraFloorInfoDataDto> AllFloorInfoData { get; set; }
        ///<summary>
        ///本模型应该有的楼栋数据
        ///</summary>
        public List<DrawingCameraFloorInfoDataDto> CurrentEffectFloorInfoData { get; set; }
    }
}
