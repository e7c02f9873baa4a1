/*
 * Wraps one page of results with its paging numbers. PageCount rounds TotalCount up, so 23 records
 * at size 5 give (23+4)/5 = 5 pages.
 */
using System;
using System.Collections.Generic;

namespace Peldatro.Shared.Application.Contracts.Dtos
{
    [Serializable]
    public class PageModelDto<T> : IDto
    {
        private IReadOnlyList<T> _data = Array.Empty<T>();

        public int PageIndex { get; set; } = 1;

        public int PageSize { get; set; } = 5;

        public PageModelDto()
        {
        }

        /// <summary>
        /// Empty page: Data becomes an empty array and TotalCount is 0.
        /// </summary>
        public PageModelDto(SearchPagedDto search) : this(search, null, 0)
        {
        }

        /// <summary>
        /// Index and size come from the clamped SearchPagedDto getters, so the index is at least 1
        /// and the size lies within 5 to 100.
        /// </summary>
        public PageModelDto(SearchPagedDto search, IReadOnlyList<T> data, int count, object xData = null) : this(search.PageIndex, search.PageSize, data, count, null)
        {
            XData = xData;
        }

        public PageModelDto(int pageIndex, int pageSize, IReadOnlyList<T> data, int count, object xData = null)
        {
            PageIndex = pageIndex;
            PageSize = pageSize;
            TotalCount = count;
            Data = data;
            XData = xData;
        }

        public IReadOnlyList<T> Data
        {
            get => _data;
            // A null assignment becomes an empty array, so RowsCount reads 0 instead of throwing.
            set => _data = value ?? Array.Empty<T>();
        }

        /// <summary>
        /// 当前页记录数
        /// </summary>
        public int RowsCount => _data.Count;

        /// <summary>
        /// 总记录数
        /// </summary>
        public int TotalCount { get; set; }

        /// <summary>
        /// 总页数
        /// </summary>
        public int PageCount => (TotalCount + PageSize - 1) / PageSize;

        public object XData { get; set; }
    }
}
