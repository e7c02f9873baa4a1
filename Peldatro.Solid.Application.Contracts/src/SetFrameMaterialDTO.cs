/*
 * Request for setting the material of one opening frame: the material Id and name, plus the
 * texture name and URL and the general and detail hatch names and contents.
 */
namespace Peldatro.Solid.Application.Contracts.Dtos
{
    public class SetFrameMaterialDTO
    {
        public long SolidOpeningFrameId { get; set; }   
        public long MaterialId { get; set; }
        public string MaterialName { get; set; }
        public string TexturingName { get; set; }
        public string TexturingUrl { get; set; }
        public string GeneralHatchName { get; set; }
        public string GeneralHatchContent { get; set; }
        public string DetailHatchName { get; set; }
        public string DetailHatchContent { get; set; }
    }
}
