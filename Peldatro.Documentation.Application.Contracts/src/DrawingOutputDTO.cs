/*
 * Output shape for a drawing that moves in local coordinates and can rebuild a DrawingInputDTO for
 * the property window.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Shared.Application.Contracts.Dtos;
using Rhino.Geometry;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    public class DrawingOutputDTO : ShapeOutputBaseDto
    {
        public override bool MoveInLocal => true;
        public string Name { get; set; }
        public string StringDrawingType { get; set; }
        public string SheetSubSetName { get; set; }
        public DrawingType Type { get; set; }
        public long SheetSubSetId { get; set; }
        public long SheetId { get; set; }
        public int NumberInSheet { get; set; }
        public Plane Plane { get; set; }
        public int Scale { get; set; }
        /// <summary>
        /// Turns Type and Scale back into the text forms the input parses. For example, Scale 100
        /// becomes "1:100", which DrawingInputDTO.Scale reads back as 100. The new input has no
        /// DrawingTypes yet, so its Type reads Elevation until GetDrawingTypes fills the list.
        /// </summary>
        public override IShapeInput GetShapeInput()
        {
            var drawingInput = new DrawingInputDTO
            {
                Id = Id,
                Discipline = Discipline,
                Name = Name,
                Plane = Plane,
                SheetId = SheetId,
                SheetSubSetId = SheetSubSetId,
                SheetSubSetName = SheetSubSetName,
                StringDrawingType = Type.ToName(),
                StringScale = $"1:{Scale}",
            };

            return drawingInput;
        }
    }
}
