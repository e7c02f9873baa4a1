/*
 * Paging request whose getters clamp the stored values into usable ranges.
 */
namespace Peldatro.Shared.Application.Contracts.Dtos
{
    public class SearchPagedDto : ISearchPagedDto
    {
        private int _pageIndex;
        private int _pageSize;

        public int PageIndex
        {
            // Values below 1, including the unset 0, read as 1; the field itself keeps whatever
            // was set.
            get => _pageIndex >= 1 ? _pageIndex : 1;
            set => _pageIndex = value;
        }

        public int PageSize
        {
            get
            {
                // Clamps into 5..100 and writes the result back, so 0 reads 5, 500 reads 100 and
                // 20 stays 20.
                if (_pageSize < 5)
                {
                    _pageSize = 5;
                }
                if (_pageSize > 100)
                {
                    _pageSize = 100;
                }
                return _pageSize;
            }
            set => _pageSize = value;
        }
    }
}
