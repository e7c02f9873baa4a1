/*
 * One typical floor entry: its ids, name and floor type, integer elevation and height, and Number.
 */
using Peldatro.Abstract.Enum;

namespace Peldatro.Shared.Application.Contracts.Dtos
{
    public class TypicalFloorInfoDTO
    {
        public long Id { get; set; }
        public long TypicalFloorId { get; set; }
        public string Name { get; set; }
        public TypicalFloorType Type { get; set; }
        public int Elevation { get; set; }
        public int Height { get; set; }
        public int Number { get; set; }
    }
}
