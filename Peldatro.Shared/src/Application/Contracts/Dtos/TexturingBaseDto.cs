/*
 * Minimal texture record: id, name and icon URL.
 */
namespace Peldatro.Shared.Application.Contracts.Dtos
{
    public class TexturingBaseDto
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string IconUrl { get; set; }
    }
}
