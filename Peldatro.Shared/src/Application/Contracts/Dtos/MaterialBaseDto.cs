/*
 * Identity shared by material records: id, name and serial number.
 */
using Peldatro.Abstract.Enum;

namespace Peldatro.Shared.Application.Contracts.Dtos
{
    public class MaterialBaseDto
    {
        public long Id { get; set; }
        public string Name { get; set; }

        public string SerialNumber { get; set; }
    }
}
