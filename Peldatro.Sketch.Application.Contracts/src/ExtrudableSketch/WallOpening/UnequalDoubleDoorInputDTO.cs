/*
 * Models a double door with leaves of different widths, whose change handlers keep the two leaf
 * widths adding up to the total width. The attribute defaults of 900 and 300 add up to the default
 * total of 1200.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using System;
namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening
{
    [Serializable]
    public class UnequalDoubleDoorInputDTO : SideDoorInputDTO
    {
        [Abstract.Field(Label = "左扇宽度", AllowInput = true, ReadOnly = false, DefaultValue = 900, Options = new object[] { 300, 400, 500, 600, 700, 800, 900, 1000, 1100, 1200, 1300, 1400, 1500, 1600, 1700 }, PropertyWindowGroup = PropertyWindowGroup.Basic, SortNo = 6, OnChangedMethod = nameof(LeftWidthChange))]
        public override int LeftWidth { get; set; }
        [Abstract.Field(Label = "右扇宽度", AllowInput = true, ReadOnly = false, DefaultValue = 300, Options = new object[] { 300, 400, 500, 600, 700, 800, 900, 1000, 1100, 1200, 1300, 1400, 1500, 1600, 1700 }, PropertyWindowGroup = PropertyWindowGroup.Basic, SortNo = 7, OnChangedMethod = nameof(RightWidthChange))]
        public override int RightWidth { get; set; }

        [Abstract.Field(Label = "宽度", AllowInput = true, ReadOnly = false, DefaultValue = 1200,
            Options = new object[] { 900, 1000, 1200, 1500, 1800, 2000 },
            PropertyWindowGroup = PropertyWindowGroup.Basic, SortNo = 5, OnChangedMethod = nameof(WidthChange))]
        public override int Width { get; set; }

        public Abstract.FieldButton ReverseButtonRightAndLeft { get; set; } = new Abstract.FieldButton()
        {
            ButtonName = "左右翻转",
            BindMethodName = nameof(ReverseRightAndLeft),
            PropertyWindowGroup = PropertyWindowGroup.Geometry,
            ButtonLabel = "左右翻转",
            SortNo = 13
        };
        /// <summary>
        /// Swaps the leaves, so 900/300 becomes 300/900. The total stays the same and only this
        /// instance changes.
        /// </summary>
        public void ReverseRightAndLeft()
        {
            var right = LeftWidth;
            LeftWidth = RightWidth;
            RightWidth = right;
            ApplyRange = "当前实例";
        }
        public override PeldatroObjectType ObjectType => PeldatroObjectType.UnequalDoubleDoor;
        public override string DisplayName => "子母门";

        public override byte[] Icon { get => Properties.Resources.UnequalDoubleDoor; }
        /// <summary>
        /// Keeps the edited left width and gives the rest to the right leaf: Width 1200 with Left
        /// set to 800 gives Right 400. Nothing clamps the result, so a Left larger than Width gives
        /// a negative right leaf.
        /// </summary>
        public void LeftWidthChange()
        {
            RightWidth = Width - LeftWidth;
        }
        /// <summary>
        /// The opposite case: Width 1200 with Right set to 500 gives Left 700.
        /// </summary>
        public void RightWidthChange()
        {
            LeftWidth = Width - RightWidth;
        }

        /// <summary>
        /// Hides the base WidthChange. A width edit keeps the left leaf as it is, so Width 1500
        /// with Left 900 gives Right 600.
        /// </summary>
        public new void WidthChange()
        {
            RightWidth = Width - LeftWidth;
        }
    }
}
