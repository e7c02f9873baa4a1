/*
 * Input for an opening placed on one wall, identified by its wall Id.
 */
namespace Peldatro.Solid.Application.Contracts.Dtos.WallOpening
{
    public class SolidOneWallOpeningInputDTO : SolidOpeningBaseInputDTO
    {
        /// <summary>
        /// 所摆放墙Id
        /// </summary>
        public long WallId { get; set; }
    }
}
