/*
 * Minimal Id-and-name material entry, listed by ProjectLibraryAddDto.CladdingMaterials.
 */
namespace Peldatro.Project.Application.Contracts.Dtos
{
    public class MaterialItemDto
    {
        public long Id { get; set; }
        public string Name { get; set; }
    }
}
