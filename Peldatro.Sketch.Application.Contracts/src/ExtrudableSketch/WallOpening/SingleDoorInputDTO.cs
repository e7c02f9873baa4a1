/*
 * Narrows the hinged door to a single leaf: by default the whole 900 width is in the left leaf and
 * the right leaf is 0, and a left-right button swaps the two.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening
{
    [Serializable]
    public class SingleDoorInputDTO : SideDoorInputDTO
    {

        public override int LeftWidth { get; set; } = 900;
        public override int RightWidth { get; set; } = 0;


        public Abstract.FieldButton ReverseButtonRightAndLeft { get; set; } = new Abstract.FieldButton()
        {
            ButtonName = "左右翻转",
            BindMethodName = nameof(ReverseRightAndLeft),
            PropertyWindowGroup = PropertyWindowGroup.Basic,
            ButtonLabel = "左右翻转",
            SortNo = 13
        };
        /// <summary>
        /// Swaps the leaf widths, so 900/0 becomes 0/900, and keeps the change to this instance.
        /// </summary>
        public void ReverseRightAndLeft()
        {
            var right = LeftWidth;
            LeftWidth = RightWidth;
            RightWidth = right;
            ApplyRange = "当前实例";
        }
        public override PeldatroObjectType ObjectType => PeldatroObjectType.SingleDoor;
        public override string DisplayName => "单开门";

        public override byte[] Icon { get => Properties.Resources.SingleDoor; }
    }
}
