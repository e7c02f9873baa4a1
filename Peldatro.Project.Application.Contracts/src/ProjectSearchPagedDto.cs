using Peldatro.Abstract.Enum;
using Peldatro.Shared.Application.Contracts.Dtos;
using System;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 工程分页查询DTO
    /// </summary>
    public class ProjectSearchPagedDto : SearchPagedDto
    {
        /// <summary>
        /// 项目名称
        /// </summary>
        public string ProjectName { get; set; }
        /// <summary>
        /// 项目类型
        /// </summary>
        public ProjectType ProjectType { get; set; }

        /// <summary>
        /// 所属人Id
        /// </summary>
        public long CreateBy { get; set; }

        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime? BeginTime { get; set; }
        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime? EndTime { get; set; }

    }
}
