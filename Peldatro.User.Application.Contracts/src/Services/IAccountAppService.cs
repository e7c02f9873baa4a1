/*
 * Account operations: password login and login by temporary token, both yielding a LoginUser,
 * fetching and resetting the login user, and switching the user's current project and building.
 */
using System.Threading.Tasks;
using Peldatro.Infra.Caching.Interceptor;
using Peldatro.Shared.Application.Contracts.Interfaces;
using Peldatro.Shared.Application.Contracts.ResultModels;
using Peldatro.Shared.Application.Contracts.UserCenter;
using Peldatro.User.Application.Contracts.Dtos;

namespace Peldatro.User.Application.Contracts.Services
{
    /// <summary>
    /// In GetLoginUserAsync only id carries CachingParam; categoryCode is not marked.
    /// </summary>
    public interface IAccountAppService: IAppService
    {
        /// <summary>
        /// 用户登录
        /// </summary>
        Task<AppSrvResult<LoginUser>> LoginAsync(UserLoginDto input, string categoryCode);

        AppSrvResult ResetLoginUser(LoginUser user);

        /// <summary>
        /// 获取登录用户信息
        /// </summary>
        Task<LoginUser> GetLoginUserAsync([CachingParam]long id, string categoryCode);

        /// <summary>
        /// 刷新当前工作项目与楼宇
        /// </summary>
        Task<LoginUser> RefreshCurrentWorkingAsync(long id, long projectId, long buildingId);

        /// <summary>
        /// Returns void, so callers receive no task to await and no result.
        /// </summary>
        void RefreshLoginUserAsync(LoginUser user);

        /// <summary>
        /// 临时token申请
        /// </summary>
        Task<string> TemporaryTokenApplyAsync(TemporaryTokenPermit permit);

        /// <summary>
        /// 用临时token登录
        /// </summary>
        Task<(string,LoginUser)> LoginInByTemporaryTokenAsync(string tToken);
    }
}
