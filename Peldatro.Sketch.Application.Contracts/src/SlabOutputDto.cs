/*
 * Carries a slab's output data: contours, load texts, material, linked beam and shear-wall ids,
 * and ratio-weighted bearing links. GetShapeInput maps it back to the room-namespace SlabInputDto
 * for editing.
 */
using System.Collections.Generic;
using Rhino.Geometry;
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch;
using Peldatro.Sketch.Application.Contracts.Dtos.Room;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    public class SlabOutputDto:RoomBaseOutputDto
    {
        /// <summary>
        /// 嵌套轮廓     
        /// </summary>
        public List<Curve> InnerContours { get; set; }

        /// <summary>
        /// Both loads are held as display text that includes the unit, not as numbers.
        /// </summary>
        public string AdditionalLoad { get; set; } = "0.2 KN/㎡";

        public string FixedLoad { get; set; } = "1.2 KN/㎡";

        /// <summary>
        /// 材料名
        /// </summary>
        public string MaterialName { get; set; }
       
        /// <summary>
        /// Extrudes downward from the outline, so a Height of 120 gives (0, 0, -120).
        /// </summary>
        public override Vector3d ExtrusionVector => -Vector3d.ZAxis * Height;

        /// <summary>
        /// True only when Height is exactly zero, which makes the extrusion vector above
        /// zero-length.
        /// </summary>
        public bool IsHollow => Height == 0;

        public List<long> BeamIds { get; set; }

        public List<long> ShearWallIds { get; set; }

        /// <summary>
        /// 按数量均分的概念
        /// </summary>
        public List<IdRatio> BearingRoomIds { get; set; }
        public List<IdRatio> BearingWallIds { get; set; }
        public List<IdRatio> BearingParapetIds { get; set; }

        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<SlabOutputDto, Sketch.Application.Contracts.Dtos.Room.SlabInputDto>(this);
        }
    }

   
}
