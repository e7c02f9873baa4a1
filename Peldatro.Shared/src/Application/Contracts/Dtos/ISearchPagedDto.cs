/*
 * Paging request contract: page index and page size on IDto.
 */
namespace Peldatro.Shared.Application.Contracts.Dtos
{
    public interface ISearchPagedDto : IDto
    {
        int PageIndex { get; set; }

        int PageSize { get; set; }
    }
}
