/*
 * Input for a horizontal camera. It sets the object type and display name and adds view height and
 * height above floor, which default to 15000 and 1500 in the property window.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using System;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    [Serializable]
    public class HorizontalCameraInputDTO : DrawingCameraInputDTO
    {
        public override PeldatroObjectType ObjectType => PeldatroObjectType.HorizontalCamera;
        public override string DisplayName => "水平相机";
        public override bool IsHorizontal => false;
        [FieldAttribute(Label = "视野高度", AllowInput = true, SortNo = 2, ReadOnly = false, DefaultValue = "15000")]
        public int Height { get; set; }
        [FieldAttribute(Label = "相机相对楼层高度", SortNo = 3, AllowInput = true, ReadOnly = false, DefaultValue = "1500")]
        public int BottomHeight { get; set; }
    }
}
