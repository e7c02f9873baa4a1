/*
 * Carries a drawing's identity, scale, type, camera, sheet placement, order and typical floors,
 * and converts itself to a DrawingOutputDTO for display.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Geometry;
using Rhino.Geometry;
using System.Collections.Generic;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    public class DrawingDTO
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public int Scale { get; set; }
        public DrawingType Type { get; set; }
        public DrawingCameraDTO Camera { get; set; }
        public long SheetSubSetId { get; set; }
        public string SheetSubSetName { get; set; }
        public long SheetId { get; set; }
        public int NumberInSheet { get; set; }
        /// <summary>
        /// 排序号
        /// </summary>
        public int OrderNo { get; set; }
        public Plane Plane { get; set; }
        public List<Segment> Segments { get; set; }
        public List<long> TypicalFloorIds { get; set; }
        public int UnitNumber { get; set; }
        /// <summary>
        /// Copies identity, plane, segments, the sheet and subset fields, scale and type into a new
        /// output. Camera, NumberInSheet, OrderNo, TypicalFloorIds and UnitNumber are not copied.
        /// </summary>
        public DrawingOutputDTO GetOutputDTO()
        {
            // StringDrawingType is filled from Type.ToName(), so the output also holds the type's
            // display name.
            var drawOutput = new DrawingOutputDTO
            {
                Id = Id,
                Name = Name,
                Plane = Plane,
                Segments = Segments,
                SheetId = SheetId,
                SheetSubSetId = SheetSubSetId,
                SheetSubSetName = SheetSubSetName,
                Scale = Scale,
                Type = Type,
                StringDrawingType = Type.ToName(),
            };

            return drawOutput;
        }
    }
}
