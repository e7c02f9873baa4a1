/*
 * Describes a corner bay window that joins two walls, as an input object whose Field-attributed
 * properties feed a property window. The total width is derived from the two leg widths,
 * FirstWidth and SecondWidth. Mirrored copies and the flip button both swap those two legs. The
 * fire rating enum is looked up by name in a list that FireRatingTypeGetList downloads and caches
 * in FireRatings, so FireRating returns None until that list has been fetched on this instance.
 * Copy(sketch) runs the base copy and then pushes this instance's bay sizes onto another corner
 * bay window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Project.Application.Contracts;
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
    public class CornerBayWindowInputDTO : WindowBaseInputDTO
    {
        /// <summary>
        /// Cache of name/value option items, set only by FireRatingTypeGetList. It stays null until
        /// that call returns a list, and FireRating reads it to turn the chosen name back into an
        /// enum value.
        /// </summary>
        private List<EnumOptionsItemDto> FireRatings;
        public long FirstWallId { get; set; }
        public long SecondWallId { get; set; }

        /// <summary>
        /// Read-only sum of the two legs. With the defaults 2000 + 1000 it is 3000, and the largest
        /// listed options give 2000 + 1800 = 3800.
        /// </summary>
        [Field(Label = "宽度", AllowInput = false, PropertyWindowGroup = PropertyWindowGroup.Geometry, ReadOnly = true, SortNo = 3)]
        public override int Width => FirstWidth + SecondWidth;
        
        public Curve FirstMidCurve { get; set; }
        public Curve SecondMidCurve { get; set; }
        public long TopSlabId { get; set; }
        public long BottomSlabId { get; set; }
        public List<long> BeamIds { get; set; }
        public Curve SlabContour { get; set; }

        [Field(Label = "防火等级", AllowInput = true, GetOptionsName = "FireRatingTypeGetList", PropertyWindowGroup = PropertyWindowGroup.TechnicalMeasure, ReadOnly = false, SortNo = 11)]
        public string FireRatingTypeName { get; set; }

        public override FireRatingType FireRating
        {
            get
            {
                // Falls back to None when the list was never fetched, the request gave null, or no
                // item's Name equals FireRatingTypeName. If names repeat, the first matching item
                // wins.
                var fireRating = FireRatingType.None;
                var fireRatingItem = FireRatings?.FirstOrDefault(m => m.Name == FireRatingTypeName);
                if (fireRatingItem != null) fireRating = (FireRatingType)fireRatingItem.Value;
                return fireRating;
            }
        }

        /// <summary>
        /// A mirrored copy swaps the two leg widths, because mirroring reverses which leg comes
        /// first. A plain transform keeps them as they are.
        /// </summary>
        public override SketchBaseInputDto Copy(Transform xform, bool isMirror)
        {
            var copyObj = base.Copy(xform, isMirror);
            if (isMirror)
            {
                // The type test also skips the swap when the base copy returns an object of
                // another type.
                if (copyObj is CornerBayWindowInputDTO copyCornerBayWindow)
                {
                    (copyCornerBayWindow.FirstWidth, copyCornerBayWindow.SecondWidth) =
                        (copyCornerBayWindow.SecondWidth, copyCornerBayWindow.FirstWidth);
                }
            }
            return copyObj;
        }
        /// <summary>
        /// Bound by name to the flip button below. It swaps only the two leg widths, so 2000/1000
        /// becomes 1000/2000 and Width stays 3000.
        /// </summary>
        public void ReverseRightAndLeft()
        {
            var firstWidth = FirstWidth;
            FirstWidth = SecondWidth;
            SecondWidth = firstWidth;
            // Scopes the flip by setting ApplyRange to ApplyRangeDef.当前实例.
            ApplyRange = ApplyRangeDef.当前实例;
        }

        [Field(Label = "材质类型", AllowInput = true, ReadOnly = false, Options = new []{ "待定" ,"钢制"}, PropertyWindowGroup = PropertyWindowGroup.TechnicalMeasure, SortNo = 12)]
        public override string MaterialName { get; set; }

        /// <summary>
        /// The FireRatingTypeName attribute finds this method through its GetOptionsName string, so
        /// renaming the method breaks the options lookup. Each call fetches the list again and
        /// replaces the cache. It returns null when the request yields null.
        /// </summary>
        public string[] FireRatingTypeGetList()
        {
            FireRatings = PeldatroClientCommunication.HttpGet<List<EnumOptionsItemDto>>("/user/common/fireratingtype/enumoptionsgetlist");
            return FireRatings?.Select(x => x.Name).ToArray();
        }

        public override PeldatroObjectType ObjectType => PeldatroObjectType.CornerBayWindow;
        public override Discipline Discipline => Discipline.Structure;
        public override string DisplayName => "角凸窗";
        public override byte[] Icon => Resources.CornerBayWindow;
        public void FirstWindowWidthChange()
        {
            
        }
        public void SecondWindowChange()
        {

        }
        /// <summary>
        /// Copies the base state first and then the bay sizes onto the target. A target that is not
        /// a CornerBayWindowInputDTO receives only the base copy.
        /// </summary>
        public override void Copy(SketchBaseInputDto sketch)
        {
            base.Copy(sketch);
            var cornerBayWindow = sketch as CornerBayWindowInputDTO;
            if (cornerBayWindow != null)
            {
                cornerBayWindow.SlabWidth = SlabWidth;
                cornerBayWindow.EndsExtension = EndsExtension;
                cornerBayWindow.FirstWidth = FirstWidth;
                cornerBayWindow.SecondWidth = SecondWidth;
                // The contour is deep-cloned so the target gets its own curve instead of sharing
                // this one. A null contour stays null.
                cornerBayWindow.SlabContour = SlabContour?.DeepClone();
                cornerBayWindow.FrameWidth = FrameWidth;
                // Only the name is copied, so the target's FireRating stays None until its own
                // options list is fetched.
                cornerBayWindow.FireRatingTypeName = FireRatingTypeName;
            }
        }

        /// <summary>
        /// The initializer matches DefaultValue. The change handler is named with nameof, so it
        /// follows renames.
        /// </summary>
        [Field(Label = "窗1宽度", AllowInput = true, ReadOnly = false, DefaultValue = 2000, Options = new object[] {600,700,800,900,1000,1100,1200,1500,1800,2000 }, PropertyWindowGroup = PropertyWindowGroup.Geometry, SortNo = 5, OnChangedMethod = nameof(FirstWindowWidthChange))]
        public int FirstWidth { get; set; } = 2000;

        [Field(Label = "窗2宽度", AllowInput = true, ReadOnly = false, DefaultValue = 1000, Options = new object[] {600,700,800,900,1000,1100,1200,1500,1800 }, PropertyWindowGroup = PropertyWindowGroup.Geometry, SortNo = 6, OnChangedMethod = nameof(SecondWindowChange))]
        public int SecondWidth { get; set; } = 1000;


        [Field(Label = "高度", AllowInput = true, ReadOnly = false, DefaultValue = 1800, Options = new object[] {1500, 1600, 1700, 1800 }, PropertyWindowGroup = PropertyWindowGroup.Geometry, SortNo = 8)]
        public override int Height { get; set; } = 1800;
        /// <summary>
        /// The change handler named here, BottomHeightChange, is inherited from the base class.
        /// </summary>
        [Field(Label = "窗台高度", AllowInput = true, ReadOnly = false, DefaultValue = 450, Options = new object[] {300, 450, 500, 600 }, PropertyWindowGroup = PropertyWindowGroup.Geometry, SortNo = 9,  OnChangedMethod = nameof(BottomHeightChange))]
        public override int BottomHeight { get; set; } = 450;

        [Field(Label = "承板宽度", AllowInput = true, ReadOnly = false, DefaultValue = 600, Options = new object[] {500, 550, 600, 650, 700 }, PropertyWindowGroup = PropertyWindowGroup.Geometry, SortNo = 11)]
        public int SlabWidth { get; set; } = 600;
        
        [Field(Label = "板端延伸", AllowInput = true, ReadOnly = false, DefaultValue = 100, Options = new object[] {100,120,150 }, PropertyWindowGroup = PropertyWindowGroup.Geometry, SortNo = 12)]
        public int EndsExtension { get; set; } = 100;

        /// <summary>
        /// Unlike the sizes above, this has no Field attribute. Copy(sketch) still passes it to the
        /// target.
        /// </summary>
        public int FrameWidth { get; set; } = 40;

        /// <summary>
        /// Each instance gets its own button object. BindMethodName uses nameof, tying the button
        /// to ReverseRightAndLeft even if that method is renamed.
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
