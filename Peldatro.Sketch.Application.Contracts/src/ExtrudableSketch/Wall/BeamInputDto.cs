/*
 * Input and output data for a beam. BeamInputDto builds on the bearing-wall input base and fixes
 * the beam's identity as a structural Beam. Its field metadata gives Height options from 300 to
 * 1200 with a default of 600, and sets BottomHeight to -50. BeamOutputDto declares the same
 * BearingWallIds and BearingParapetIds lists. GetWallBaseOutput and GetShapeInput convert between
 * the two types through PeldatroAutoMapper, so the two types keep matching list properties.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall
{
    /// <summary>
    /// 梁InputDto
    /// </summary>
    [Serializable]
    public class BeamInputDto : BearingWallInputDTO, IMainStructure
    {
        /// <summary>
        /// Supporting walls, each given by Id with a Ratio. The list has no initializer, so it
        /// stays null until it is assigned.
        /// </summary>
        public List<IdRatio> BearingWallIds { get; set; }
        public List<IdRatio> BearingParapetIds { get; set; }
        /// <inheritdoc/>
        public override bool IsDefaultHeight { get; set; } = false;
        /// <inheritdoc/>
        [Field(Label = "高度", AllowInput = true, ReadOnly = false, DefaultValue = "600", Options = new object[]
            {
                "300", 
                "350", 
                "400", 
                "450", 
                "500", 
                "550", 
                "600", 
                "650", 
                "700", 
                "750", 
                "800", 
                "900", 
                "1000", 
                "1100", 
                "1200"
            }, GroupName = "几何参数")]
        public override int Height { get; set; }
        /// <inheritdoc/>
        [Field(Label = "离地高度", AllowInput = true, DefaultValue = "-50", GroupName = "几何参数", SortNo = 9)]
        public override int BottomHeight { get; set; } = -50;
        /// <inheritdoc/>
        public override PeldatroObjectType ObjectType => PeldatroObjectType.Beam;

        public override Discipline Discipline => Discipline.Structure;

        public override string DisplayName => "梁";
        /// <summary>
        /// Maps this input onto a new BeamOutputDto and returns it typed as the WallBaseOutputDto
        /// base.
        /// </summary>
        public override WallBaseOutputDto GetWallBaseOutput()
        {
            return PeldatroAutoMapper.MapTo<BeamInputDto, BeamOutputDto>(this);
        }

        public override byte[] Icon => Properties.Resources.Beam;
    }
    /// <summary>
    /// Inheriting BearingWallOutputDTO gives the output a downward extrusion of its Height.
    /// </summary>
    public class BeamOutputDto : BearingWallOutputDTO
    {
        public List<IdRatio> BearingWallIds { get; set; }
        public List<IdRatio> BearingParapetIds { get; set; }
        /// <inheritdoc/>
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<BeamOutputDto, BeamInputDto>(this);
        }
    }
}
