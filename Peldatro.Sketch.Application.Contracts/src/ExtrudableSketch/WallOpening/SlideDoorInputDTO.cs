/*
 * Defines the property-window model for a sliding door in a wall opening; it matches the hinged
 * door but has a leaf count and an in-wall flag instead of leaf widths. Field attributes name
 * preset options and change handlers that the property window calls by name. Fire rating works in
 * two steps: FireRatingTypeGetList fills the private cache from the server, then FireRating
 * matches FireRatingTypeName against it. Copy passes the leaf count, the in-wall flag and the
 * fire-rating name on to the target.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Shared.Application.Contracts.UserCenter;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening
{
    [Serializable]
    public class SlideDoorInputDTO : Inputs.DoorBaseInputDTO
    {
        /// <summary>
        /// Option cache that only FireRatingTypeGetList fills. FireRating reads it and returns None
        /// while it is null.
        /// </summary>
        private List<EnumOptionsItemDto> FireRatings;
        /// <summary>
        /// The attribute gives its default and options as strings while the property is a bool; the
        /// initializer sets it to true.
        /// </summary>
        [Abstract.Field(Label = "是否墙中", AllowInput = false, ReadOnly = false, DefaultValue = "true", Options = new object[] { "true", "false" }, PropertyWindowGroup = PropertyWindowGroup.Basic, SortNo = 3)]
        public bool IsInsideWall { get; set; } = true;

        [Abstract.Field(Label = "门扇数量", AllowInput = true, ReadOnly = false, DefaultValue = 2, Options = new object[] { 1, 2, 3, 4 }, PropertyWindowGroup = PropertyWindowGroup.Basic, SortNo = 4)]
        public int LeavesCount { get; set; }

        [Abstract.Field(Label = "宽度", AllowInput = true, ReadOnly = false, DefaultValue = 3600,
            Options = new object[] { 900, 1000, 1100, 1200, 1500, 1800, 2100, 2400, 2700, 3000, 3300, 3600 }
            , PropertyWindowGroup = PropertyWindowGroup.Basic, SortNo = 6, OnChangedMethod = nameof(SlideDoorWidthChange))]
        public override int Width { get; set; }
        [Abstract.Field(Label = "高度", AllowInput = true, ReadOnly = false, DefaultValue = 2200,
            Options = new object[] { 1800, 2000, 2100, 2200, 2400, 2700, 3000 }, PropertyWindowGroup = PropertyWindowGroup.Basic, SortNo = 7, OnChangedMethod = nameof(SlideDoorHeightChange))]
        public override int Height { get; set; }
        [Abstract.Field(Label = "离地高度", AllowInput = true, ReadOnly = false, DefaultValue = 0, 
            PropertyWindowGroup = PropertyWindowGroup.Basic, SortNo = 8, Options = new object[] { -50, 0, 50, 100, 300, 600, 900, 1500 }, OnChangedMethod = nameof(BottomHeightChange))]
        public override int BottomHeight { get; set; }

        public Abstract.FieldButton ReverseButtonFrontAndBack { get; set; } = new Abstract.FieldButton()
        {
            ButtonName = "前后翻转",
            BindMethodName = nameof(ReverseFrontAndBack),
            PropertyWindowGroup = PropertyWindowGroup.Basic,
            ButtonLabel = "前后翻转",
            SortNo = 15
        };

        /// <summary>
        /// Turns the door half a turn about Z through the plane origin, which reverses its facing.
        /// The struct is copied, rotated and assigned back, and the change stays on this instance.
        /// </summary>
        public void ReverseFrontAndBack()
        {
            var plane = Plane;
            plane.Rotate(Math.PI, Vector3d.ZAxis);
            Plane = plane;
            ApplyRange = "当前实例";
        }

        [Abstract.Field(Label = "防火等级", AllowInput = true, ReadOnly = false, GetOptionsName = "FireRatingTypeGetList", PropertyWindowGroup = PropertyWindowGroup.Other, SortNo = 11)]
        public string FireRatingTypeName { get; set; }

        [Abstract.Field(Label = "材质类型", AllowInput = true, ReadOnly = false, Options = new object[] { "待定", "钢制" }, PropertyWindowGroup = PropertyWindowGroup.Other, SortNo = 12)]
        public override string MaterialName { get; set; }

        /// <summary>
        /// Fetches the options again on every call and returns their names, or null when the
        /// response is null.
        /// </summary>
        public string[] FireRatingTypeGetList()
        {
            FireRatings = PeldatroClientCommunication.HttpGet<List<EnumOptionsItemDto>>("/user/common/fireratingtype/enumoptionsgetlist");
            return FireRatings?.Select(x => x.Name)?.ToArray();
        }

        /// <summary>
        /// Returns None until the cache is filled or when no option name matches; otherwise it
        /// casts the first match's Value to the enum.
        /// </summary>
        public override FireRatingType FireRating
        {
            get
            {
                var type = FireRatingType.None;
                var fireRatingType = FireRatings?.FirstOrDefault(m => m.Name == FireRatingTypeName);
                if (fireRatingType != null)
                {
                    type = (FireRatingType)(fireRatingType.Value);
                }
                return type;
            }
        }

        public override PeldatroObjectType ObjectType => PeldatroObjectType.SlideDoor;
        public override Discipline Discipline => Discipline.Architecture;

        public override string DisplayName => "推拉门";

        public override byte[] Icon { get => Properties.Resources.SlideDoor; }

        /// <summary>
        /// Empty handlers. The width and height fields name the first two, while the bottom-height
        /// field names the inherited BottomHeightChange.
        /// </summary>
        public void SlideDoorWidthChange()
        { }
        public void SlideDoorHeightChange()
        { }
        public void SlideDoorBottomHeightChanged()
        { }

        /// <summary>
        /// The base copy of the shared opening fields runs first. Only a SlideDoorInputDTO target
        /// also receives the leaf count, the in-wall flag and the fire-rating name.
        /// </summary>
        public override void Copy(SketchBaseInputDto sketch)
        {
            base.Copy(sketch);
            var wallOpening = sketch as SlideDoorInputDTO;
            if (wallOpening != null)
            {
                wallOpening.LeavesCount = LeavesCount;
                wallOpening.IsInsideWall = IsInsideWall;
                wallOpening.FireRatingTypeName = FireRatingTypeName;
            }
        }
    }
}
