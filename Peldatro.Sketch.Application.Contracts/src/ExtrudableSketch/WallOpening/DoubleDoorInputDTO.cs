/*
 * Describes a double-leaf door as a side-door input: its width is chosen in the geometry panel and
 * split evenly between the two leaves.
 */
using System;
using Peldatro.Geometry;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Project.Application.Contracts;
using Peldatro.Project.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.Inputs;
using Peldatro.Common.Language;
using Rhino.Geometry;
using Peldatro.Sketch.Application.Contracts.Properties;


namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening
{
    [Serializable]
    public class DoubleDoorInputDTO : SideDoorInputDTO
    {
        /// <summary>
        /// Here Width is a settable input, not a derived sum. It has no initializer, so it stays 0
        /// until DefaultValue 1200 is applied.
        /// </summary>
        [Field(Label = "宽度", AllowInput = true, ReadOnly = false, DefaultValue = 1200, Options = new object[] {900, 1000, 1200, 1500, 1800, 2000 }, PropertyWindowGroup = PropertyWindowGroup.Geometry, SortNo = 5)]
        public override int Width { get; set; }
        /// <summary>
        /// Integer division, so an odd width such as 1201 gives 600 per leaf and the leaves sum to
        /// one less than Width.
        /// </summary>
        public override int LeftWidth => Width/2;
        /// <summary>
        /// Halved the same way as LeftWidth, so the default 1200 gives 600 per leaf.
        /// </summary>
        public override int RightWidth => Width/2;
        public override PeldatroObjectType ObjectType => PeldatroObjectType.DoubleDoor;
        public override string DisplayName => "双开门";
        public override byte[] Icon => Resources.DoubleDoor;
    }
}
