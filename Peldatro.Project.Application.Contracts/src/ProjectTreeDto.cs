/*
 * Serializable project tree type that declares no members.
 */
using System;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    [Serializable]
    public class ProjectTreeDto
    {
    }
}
