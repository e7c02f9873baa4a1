using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Project.Application.Contracts.Dtos
{ 
    /// <summary>
    /// 造型分页获取
    /// </summary>
    public class ShapeSearchPagedDto:SearchPagedDto
    {
        /// <summary>
        /// 查询类型
        /// </summary>
        public int SearchType { get; set; }

        /// <summary>
        /// 饰面类型Id
        /// </summary>
        public long TexturingTypeId { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
    }
}
