/*
 * Paged search filter for block templates by search range, name and design phase.
 */
using Peldatro.Abstract.Enum;
using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    public class BlockTemplateSearchPagedDTO : SearchPagedDto
    {
        public int SearchRange { get; set; }
        public string Name { get; set; }
        public DesignPhase Phase { get; set; }
    }
}
