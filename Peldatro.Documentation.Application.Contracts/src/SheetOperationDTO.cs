/*
 * One sheet to add or update in a batch: its name, paper size, scale, orientation and the Ids of
 * the drawings placed on it.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Rhino.Geometry;
using System.Collections.Generic;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    public class SheetOperationDTO
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public PaperSize Size { get; set; }
        public int Scale { get; set; }
        public bool IsLandscape { get; set; }
        public List<long> DrawingIds { get; set; }
    }
}
