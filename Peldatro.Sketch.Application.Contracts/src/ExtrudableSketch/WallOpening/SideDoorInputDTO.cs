/*
 * Defines the property-window model for a hinged door in a wall opening, built on the shared door
 * base. Field attributes supply labels, preset options, and the names of change handlers and
 * option sources, which the property window calls by name. Fire rating works in two steps:
 * FireRatingTypeGetList must run first to fill the private FireRatings cache, and FireRating then
 * looks up FireRatingTypeName in that cache. Both copy paths pass the leaf widths on, and a
 * mirrored copy also swaps them.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Compute.SDK;
using Peldatro.Shared.Application.Contracts.UserCenter;
using Newtonsoft.Json;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening
{
    [Serializable]
    public class SideDoorInputDTO : Inputs.DoorBaseInputDTO
    {
        /// <summary>
        /// Cache of fire-rating options that only FireRatingTypeGetList fills. It stays null until
        /// that runs, so FireRating returns None before then.
        /// </summary>
        private List<EnumOptionsItemDto> FireRatings;
        public int DoorThickness { get; set; } = 40;
        public override string DisplayName => "平开门";
        public override PeldatroObjectType ObjectType => PeldatroObjectType.SideDoor;
        public virtual int LeftWidth { get; set; }
        public virtual int RightWidth { get; set; }

        [Abstract.Field(Label = "宽度", AllowInput = true, ReadOnly = false, DefaultValue = 900,
            Options = new object[] { 900, 1000, 1200, 1500, 1800, 2000 },
            PropertyWindowGroup = PropertyWindowGroup.Basic, SortNo = 5, OnChangedMethod = nameof(WidthChange))]
        public override int Width { get; set; }
        [Abstract.Field(Label = "高度", AllowInput = true, ReadOnly = false, DefaultValue = 2200, PropertyWindowGroup = PropertyWindowGroup.Basic, SortNo = 10, Options = new object[] { 1800, 2000, 2100, 2200, 2400, 2700, 3000 }, OnChangedMethod = nameof(HeightChanged))]
        public override int Height { get; set; }
        [Abstract.Field(Label = "离地高度", AllowInput = true, ReadOnly = false, DefaultValue = 0, PropertyWindowGroup = PropertyWindowGroup.Basic, SortNo = 11, Options = new object[] { -50, 0, 50, 100, 300, 600, 900, 1500 }, OnChangedMethod = nameof(BottomHeightChange))]
        public override int BottomHeight { get; set; }

        /// <summary>
        /// The read-only state comes from GetDoorTypeReadOnlyAttribute instead of a fixed ReadOnly
        /// value.
        /// </summary>
        [Abstract.Field(Label = "平开门类型", AllowInput = true, DynamicAttributeMethodName = nameof(GetDoorTypeReadOnlyAttribute), PropertyWindowGroup = PropertyWindowGroup.Basic, Options = new object[] { "单开门", "双开门", "子母门" }, SortNo = 1, OnChangedMethod = nameof(DoorTypeChanged))]
        public string DoorType { get; set; }

        public bool IsConversionFromDifferentDoorType { get; set; } = false;

        [Abstract.Field(Label = "防火等级", AllowInput = true, ReadOnly = false, GetOptionsName = "FireRatingTypeGetList", PropertyWindowGroup = PropertyWindowGroup.Other, SortNo = 11)]
        public string FireRatingTypeName { get; set; }

        [Abstract.Field(Label = "材质类型", AllowInput = true, ReadOnly = false, Options = new object[] { "待定", "钢制" }, PropertyWindowGroup = PropertyWindowGroup.Other, SortNo = 12)]
        public override string MaterialName { get; set; }

        /// <summary>
        /// Fetches the fire-rating options from the server on every call and replaces the cache
        /// with them. Returns their names, or null rather than an empty array when the response is
        /// null.
        /// </summary>
        public string[] FireRatingTypeGetList()
        {
            FireRatings = PeldatroClientCommunication.HttpGet<List<EnumOptionsItemDto>>("/user/common/fireratingtype/enumoptionsgetlist");
            return FireRatings?.Select(x => x.Name)?.ToArray();
        }

        /// <summary>
        /// Looks up FireRatingTypeName in the cached options and casts the matching item's Value to
        /// the enum. If there is no cache or no match, the result is None; if names repeat, the
        /// first match wins.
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

        public Abstract.FieldButton ReverseButtonFrontAndBack { get; set; } = new Abstract.FieldButton()
        {
            ButtonName = "前后翻转",
            BindMethodName = nameof(ReverseFrontAndBack),
            PropertyWindowGroup = PropertyWindowGroup.Basic,
            ButtonLabel = "前后翻转",
            SortNo = 15
        };

        /// <summary>
        /// Turns the door half a turn about the Z direction through the plane origin, so its X and
        /// Y axes both reverse and it faces the other way.
        /// </summary>
        public void ReverseFrontAndBack()
        {
            // Plane is a struct, so it is rotated as a local copy and assigned back; rotating the
            // property's value directly would change only a temporary.
            var plane = Plane;
            plane.Rotate(Math.PI, Vector3d.ZAxis);
            Plane = plane;
            // Limits the flip to this instance, which keeps UpdateWhenSameSN false.
            ApplyRange = "当前实例";
        }

        public override Discipline Discipline => Discipline.Architecture;

        public override byte[] Icon { get => Properties.Resources.SingleDoor; }
        /// <summary>
        /// Writes this door's leaf widths and fire-rating name into the target after the base copy.
        /// A target of another type receives only what the base copies.
        /// </summary>
        public override void Copy(SketchBaseInputDto sketch)
        {
            base.Copy(sketch);
            var wallOpening = sketch as SideDoorInputDTO;
            if (wallOpening != null)
            {
                wallOpening.LeftWidth = LeftWidth;
                wallOpening.RightWidth = RightWidth;
                wallOpening.FireRatingTypeName = FireRatingTypeName;
            }
        }
        /// <summary>
        /// Empty handler named by the Height field, so a height edit does nothing extra here.
        /// </summary>
        public void HeightChanged()
        {
        }
        /// <summary>
        /// Overridable handler named by the DoorType field; its body here is empty.
        /// </summary>
        public virtual void DoorTypeChanged()
        {
        }
        public void WidthChange()
        {
        }
        public void BottomHeightChanged()
        {

        }

        /// <summary>
        /// On a mirrored copy the base reverses the plane's X axis, and here the leaf widths are
        /// swapped to match: Left 900 and Right 300 become Left 300 and Right 900.
        /// </summary>
        public override SketchBaseInputDto Copy(Transform xform, bool isMirror)
        {
            var result = base.Copy(xform, isMirror);
            if (isMirror)
            {
                if (result is SideDoorInputDTO)
                {
                    var door = result as SideDoorInputDTO;
                    var leftWidth = door.LeftWidth;
                    door.LeftWidth = door.RightWidth;
                    door.RightWidth = leftWidth;
                }
            }

            return result;
        }

        /// <summary>
        /// Reads the DoorType field attribute by reflection and sets ReadOnly to true exactly when
        /// Id is 0. DoorType is declared on this class, so the lookup also finds it on every
        /// subclass.
        /// </summary>
        public FieldAttribute GetDoorTypeReadOnlyAttribute()
        {
            var typeproperty = this.GetType().GetProperties().First(x => x.Name == "DoorType");
            var fieldAttribute = typeproperty.GetCustomAttribute<FieldAttribute>();
            fieldAttribute.ReadOnly = Id == 0;
            return fieldAttribute;
        }
    }
}
