/*
 * Minimal hatch pattern record: id, name and icon URL.
 */
namespace Peldatro.Shared.Application.Contracts.Dtos
{
    public class HatchPatternBaseDto
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string IconUrl { get; set; }
    }
}
