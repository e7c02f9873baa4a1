/*
 * Input data for a structural slab built on the room input base. Height serves as the thickness
 * (default 120) and BottomHeight as the level (default -50). The load fields are strings and are
 * not open to input, and the material options come from a method named by string. Toggling
 * IsHollow is set to call SetZeroHeight. The id lists link the slab to beams and shear walls by
 * plain id, and to rooms, walls and parapets by IdRatio.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Room
{
    /// <summary>
    /// 板InputDto
    /// </summary>
    [Serializable]
    public class SlabInputDto : RoomBaseInputDto
    {
        public override bool IsDefaultHeight { get; set; } = false;
        /// <summary>
        /// These are Rhino curves with no initializer, so the list is null until it is assigned.
        /// </summary>
        public List<Curve> InnerContours { get; set; }
        public override PeldatroObjectType ObjectType => PeldatroObjectType.Slab;
        public override Discipline Discipline => Discipline.Structure;
        [Field(Label = "厚度",DefaultValue ="120", PropertyWindowGroup = PropertyWindowGroup.Basic, AllowInput = true, ReadOnly = false)]
        public override int Height { get; set; } = 120;

        /// <summary>
        /// GetOptionsName refers to GetMaterial only by string, so renaming that method requires
        /// updating this value too.
        /// </summary>
        [Field(Label = "材料", GetOptionsName = "GetMaterial", AllowInput = false, GroupName = "技术措施", GroupSortNo = 10, SortNo = 10)]
        public string MaterialName { get; set; }

        [Field(Label = "板面标高", AllowInput = true,DefaultValue = "-50", PropertyWindowGroup = PropertyWindowGroup.Geometry, SortNo = 1)]
        public override int BottomHeight { get; set; } = -50;

        /// <summary>
        /// OnChangedMethod names SetZeroHeight as a string, so that method must keep this exact
        /// name.
        /// </summary>
        [Field(Label = "是否镂空", ReadOnly = true, SortNo = 2, OnChangedMethod = "SetZeroHeight")]
        public bool IsHollow { get; set; }

        [Field(Label = "附加荷载", AllowInput = false, GroupName = "技术措施", GroupSortNo = 3, SortNo = 1)]
        public string AdditionalLoad { get; set; }

        [Field(Label = "恒荷载", AllowInput = false, GroupName = "技术措施", GroupSortNo = 3, SortNo = 2)]
        public string FixedLoad { get; set; }

        /// <summary>
        /// 重设高度为0
        /// </summary>
        public void SetZeroHeight()
        {
            // Sets Height to 0 without reading IsHollow.
            Height = 0;
        }
        /// <summary>
        /// Beam and shear wall links are bare ids, while the three lists below pair each id with a
        /// Ratio.
        /// </summary>
        public List<long> BeamIds { get; set; }
        public List<long> ShearWallIds { get; set; }
        public List<IdRatio> BearingRoomIds { get; set; }
        public List<IdRatio> BearingWallIds { get; set; }
        public List<IdRatio> BearingParapetIds { get; set; }
        public override string DisplayName => "板";
    }
}
