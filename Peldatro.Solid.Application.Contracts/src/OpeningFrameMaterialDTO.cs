/*
 * Frame-material record for an opening frame: which frame, the referencing object type, a serial
 * number, and the material Id and name.
 */
using Peldatro.Abstract.Enum;

namespace Peldatro.Solid.Application.Contracts.Dtos
{
    public class OpeningFrameMaterialDTO
    {
        public long SolidOpeningFrameId { get; set; }   
        public PeldatroObjectType RefObjectTyp {get; set; }
        public string SerialNumber {get; set; }
        public long FrameMaterialId { get; set; }
        public string FrameMaterialName { get; set; }

    }
}
