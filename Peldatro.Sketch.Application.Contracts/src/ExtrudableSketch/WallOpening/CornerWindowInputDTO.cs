/*
 * Describes a corner window spanning two walls, as property-window input. Width is derived from
 * the two leg widths, and each leg is paired with a wall id. Fire rating names come from a server
 * list that FireRatingTypeGetList caches, and FireRating maps the selected name back to the enum
 * through that cache. Mirrored copies swap only the leg widths, while the flip button swaps widths
 * and wall ids together and clears the frame shape. Copy(sketch) adds the corner sizes and the
 * fire rating name on top of the base copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Project.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.Inputs;
using Peldatro.Sketch.Application.Contracts.Properties;
using Peldatro.Common.Language;
using Peldatro.Shared.Application.Contracts.UserCenter;
using Rhino.Geometry;
using Peldatro.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening
{
    [Serializable]
    public class CornerWindowInputDTO : WindowBaseInputDTO
    {
        /// <summary>
        /// Option items cached by FireRatingTypeGetList. They stay null until that call returns a
        /// list, and FireRating relies on them.
        /// </summary>
        private List<EnumOptionsItemDto> FireRatings;

        /// <summary>
        /// These sizes have no initializer here. The 600 and 1200 defaults appear only as
        /// DefaultValue in the attributes.
        /// </summary>
        [Field(Label = "窗1宽度", AllowInput = true, ReadOnly = false, DefaultValue = 600, Options = new object[] {600,700,800,900,1000,1100,1200,1500,1800 }, PropertyWindowGroup = PropertyWindowGroup.Geometry, SortNo = 5, OnChangedMethod = nameof(FirstWindowWidthChanged))]
        public int FirstWidth { get; set; }
        [Field(Label = "窗2宽度", AllowInput = true, ReadOnly = false, DefaultValue = 1200, Options = new object[] {600,700,800,900,1000,1100,1200,1500,1800 }, PropertyWindowGroup = PropertyWindowGroup.Geometry, SortNo = 6, OnChangedMethod = nameof(SecondWindowWidthChanged))]
        public int SecondWidth { get; set; }

        /// <summary>
        /// Read-only sum of the legs, e.g. 600 + 1200 = 1800.
        /// </summary>
        [Field(Label = "宽度", AllowInput = false, PropertyWindowGroup = PropertyWindowGroup.Geometry, ReadOnly = true, SortNo = 3)]
        public override int Width => FirstWidth + SecondWidth;

        [Field(Label = "高度", AllowInput = true, ReadOnly = false, DefaultValue = 600, Options = new object[] {600, 900, 1200, 1500, 1800 }, PropertyWindowGroup = PropertyWindowGroup.Geometry, SortNo = 7)]
        public override int Height { get; set; }

        [Field(Label = "离地高度", AllowInput = true, DefaultValue = 1800, Options = new object[] {900, 1200, 1500, 1800, 2100, 2400, 2700, 3000 }, PropertyWindowGroup = PropertyWindowGroup.Geometry, SortNo = 9, OnChangedMethod = nameof(BottomHeightChange))]
        public override int BottomHeight { get; set; }
        
        /// <summary>
        /// The wall ids pair with the legs in order. ReverseRightAndLeft swaps them together with
        /// the widths, so each width stays with its wall.
        /// </summary>
        public long FirstWallId { get; set; }
        public long SecondWallId { get; set; }

        /// <summary>
        /// GetOptionsName is a plain string naming FireRatingTypeGetList, so the string and the
        /// method must be renamed together.
        /// </summary>
        [Field(Label = "防火等级", AllowInput = true, GetOptionsName = "FireRatingTypeGetList", PropertyWindowGroup = PropertyWindowGroup.TechnicalMeasure, ReadOnly = false, SortNo = 11)]
        public string FireRatingTypeName { get; set; }

        [Field(Label = "材质类型", AllowInput = true, ReadOnly = false, Options = new []{ "待定" ,"钢制"}, PropertyWindowGroup = PropertyWindowGroup.TechnicalMeasure, SortNo = 12)]
        public override string MaterialName { get; set; }

        /// <summary>
        /// Each call fetches the list again and overwrites the cache. It returns null when the
        /// request yields null.
        /// </summary>
        public string[] FireRatingTypeGetList()
        {
            FireRatings = PeldatroClientCommunication.HttpGet<List<EnumOptionsItemDto>>("/user/common/fireratingtype/enumoptionsgetlist");
            return FireRatings?.Select(x => x.Name).ToArray();
        }

        public override FireRatingType FireRating
        {
            get
            {
                var fireRating = FireRatingType.None;
                // Gives None when the cache is null or no item's Name matches. The first match
                // wins if names repeat.
                var fireRatingItem = FireRatings?.FirstOrDefault(m => m.Name == FireRatingTypeName);
                if (fireRatingItem != null) fireRating = (FireRatingType)fireRatingItem.Value;
                return fireRating;
            }
        }

        /// <summary>
        /// Mirroring reverses the leg order, so the copy swaps the two widths. The wall ids are
        /// left as the base copy produced them.
        /// </summary>
        public override SketchBaseInputDto Copy(Transform xform, bool isMirror)
        {
            var copyObj = base.Copy(xform, isMirror);
            if (isMirror)
            {
                if (copyObj is CornerWindowInputDTO copyCornerWindow)
                {
                    (copyCornerWindow.FirstWidth, copyCornerWindow.SecondWidth) =
                        (copyCornerWindow.SecondWidth, copyCornerWindow.FirstWidth);
                }
            }
            return copyObj;
        }
        /// <summary>
        /// Swaps widths and wall ids as pairs. For example, 600/1200 on walls A/B becomes 1200/600
        /// on B/A, and Width stays 1800.
        /// </summary>
        public void ReverseRightAndLeft()
        {
            (FirstWidth, SecondWidth) = (SecondWidth, FirstWidth);
            (FirstWallId, SecondWallId) = (SecondWallId, FirstWallId);
            // Empties the frame shape after the legs trade places. A null FrameShape is left
            // alone.
            FrameShape?.Clear();
            ApplyRange = ApplyRangeDef.当前实例;
        }

        public override PeldatroObjectType ObjectType => PeldatroObjectType.CornerWindow;
        public override Discipline Discipline => Discipline.Structure;
        public override string DisplayName => "角窗";
        public override byte[] Icon => Resources.CornerWindow;
        public void FirstWindowWidthChanged()
        {

        }
        public void SecondWindowWidthChanged()
        {

        }
        /// <summary>
        /// Runs the base copy and then writes the corner sizes and fire rating name. A target of
        /// another type gets only the base copy. The target's cached options list is not set, so
        /// its FireRating stays None until it fetches its own.
        /// </summary>
        public override void Copy(SketchBaseInputDto sketch)
        {
            base.Copy(sketch);
            var cornerWindow = sketch as CornerWindowInputDTO;
            if (cornerWindow != null)
            {
                cornerWindow.FirstWidth = FirstWidth;
                cornerWindow.SecondWidth = SecondWidth;
                cornerWindow.FrameWidth = FrameWidth;
                cornerWindow.FireRatingTypeName = FireRatingTypeName;
            }
        }

        /// <summary>
        /// Has no Field attribute. Copy(sketch) still carries it to the target.
        /// </summary>
        public int FrameWidth { get; set; } = 40;

        /// <summary>
        /// Each instance gets its own button. BindMethodName uses nameof to tie it to
        /// ReverseRightAndLeft.
        /// </summary>
        public FieldButton ReverseButtonRightAndLeft { get; set; } = new FieldButton()
        {
            ButtonName = "左右翻转", 
            BindMethodName = nameof(ReverseRightAndLeft),
                PropertyWindowGroup =PropertyWindowGroup.Geometry,
                ButtonLabel = "左右翻转",
                SortNo = 13
            };
        
    }
}
