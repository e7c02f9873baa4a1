/*
 * Records the project and building a user is working on; LoginUser.SetCurrentWorking creates it
 * only for a project the user can reach.
 */
using System;
using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Shared.Application.Contracts.UserCenter;

[Serializable]
public class CurrentWorking
{
    public long ProjectId { get; set; }

    public long BuildingId { get; set; }

    public CurrentWorking()
    {
    }

    public CurrentWorking(long projectId, long buildingId)
    {
        ProjectId = projectId;
        BuildingId = buildingId;
    }
}
