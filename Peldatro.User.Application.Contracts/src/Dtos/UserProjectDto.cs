/*
 * Project listing contracts: the projects a user takes part in, with per-building roles, and the
 * paged project search filter, plus a request naming a client code and a URL.
 */
using Peldatro.Abstract;
using Peldatro.Shared.Application.Contracts.Dtos;
using System;
using System.Collections.Generic;

namespace Peldatro.User.Application.Contracts.Dtos
{
    /// <summary>
    /// BuildingRoles has no initializer, so it is null until set; ProjectTypeName is computed from
    /// ProjectType on each read.
    /// </summary>
    public class InvolvedProjectRoleDto
    {
        public long HostId { get; set; }

        public string HostName { get; set; }

        public long ProjectId { get; set; }

        public string ProjectName { get; set; }

        public Abstract.Enum.ProjectType ProjectType { get; set; }

        public string ProjectTypeName => ProjectType.ToName();

        public string ProjectImgUrl { get; set; }

        public string CreatorName { get; set; }

        public DateTime CreateTime { get; set; }

        public DateTime? ModifyTime { get; set; }

        public List<BuildingRoleDto> BuildingRoles { get; set; }
    }

    /// <summary>
    /// Unlike the output DTOs, ProjectType here is a plain int; both time bounds are nullable.
    /// </summary>
    public class ProjectSearchPagedDto : SearchPagedDto
    {
        public string ProjectName { get; set; }

        public int ProjectType { get; set; }

        public string Creator { get; set; }

        public DateTime? BeginTime { get; set; }

        public DateTime? EndTime { get; set; }
    }

    public class TemporaryTokenReq
    {
        public string ClientCode { get; set; }

        public string Url { get; set; }
    }
}
