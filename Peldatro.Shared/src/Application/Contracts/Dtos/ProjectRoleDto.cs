/*
 * Assigns a role, by id and name, to a project member within a user project and building.
 */
namespace Peldatro.Shared.Application.Contracts.Dtos
{
    public class ProjectRoleDto
    {
        public long Id { get; set; }

        public long UserProjectId { get; set; }

        public long MemberId { get; set; }

        public string MemberName { get; set; }
        public long BuildingId { get; set; }

        public long RoleId { get; set; }

        public string RoleName { get; set; }
    }
}
