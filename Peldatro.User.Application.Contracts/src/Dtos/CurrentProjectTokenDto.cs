/*
 * Carries the project and building a user is currently working in; the token variant adds a
 * refresh token next to those two ids.
 */
using System;
using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.User.Application.Contracts.Dtos
{
    [Serializable]
    public class CurrentProjectDto: IInputDto
    {
        /// <summary>
        /// 当前工作项目ID
        /// </summary>
        public long ProjectId { get; set; }

        /// <summary>
        /// 当前工作楼宇ID
        /// </summary>
        public long BuildingId { get; set; }
    }

    [Serializable]
    public class CurrentProjectTokenDto : CurrentProjectDto
    {
        public string RefreshToken { get; set; }
    }
}
