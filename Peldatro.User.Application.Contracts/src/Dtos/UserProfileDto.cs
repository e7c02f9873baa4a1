/*
 * A serializable IDto that declares no members, so instances carry no fields of their own.
 */
using System;
using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.User.Application.Contracts.Dtos
{
    [Serializable]
    public class UserProfileDto : IDto
    {
    }
}
