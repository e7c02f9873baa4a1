/*
 * Describes a plain wall opening with no leaf. It takes placement, copying, mirroring and the
 * frame editor from WallOpeningBaseInputDTO and adds only its width and height choices and its
 * type identity.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening
{
    /// <summary>
    /// Plain wall opening with no door leaf. It has fixed width and height options and no change
    /// handlers.
    /// </summary>
    [Serializable]
    public class WallOpeningInputDTO : WallOpeningBaseInputDTO
    {
        /// <summary>
        /// Unlike the door classes, width and height here set no SortNo, and they share one option
        /// list with different defaults.
        /// </summary>
        [Abstract.Field(Label = "宽度", AllowInput = true, ReadOnly = false, DefaultValue = 900,
            Options = new object[] { 600, 900, 1000, 1200, 1500, 1800, 2100, 2400 }
            , PropertyWindowGroup = PropertyWindowGroup.Basic)]
        public override int Width { get; set; }

        [Abstract.Field(Label = "高度", AllowInput = true, ReadOnly = false, DefaultValue = 2100,
            Options = new object[] { 600, 900, 1000, 1200, 1500, 1800, 2100, 2400 }, PropertyWindowGroup = PropertyWindowGroup.Basic
        )]
        public override int Height { get; set; }

        public override byte[] Icon { get => Properties.Resources.WallOpening; }
        /// <summary>
        /// This type value is what sets a plain opening apart from the door classes.
        /// </summary>
        public override PeldatroObjectType ObjectType => PeldatroObjectType.WallOpening;
        public override Discipline Discipline => Discipline.Architecture;
        public override string DisplayName => "门洞";
    }
}
