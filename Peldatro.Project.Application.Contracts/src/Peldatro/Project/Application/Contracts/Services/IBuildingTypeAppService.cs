using Peldatro.Project.Application.Contracts.Dtos;
using Peldatro.Shared.Application.Contracts.Attributes;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Shared.Application.Contracts.Interfaces;
using Peldatro.Shared.Application.Contracts.ResultModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Peldatro.Project.Application.Contracts.Services
{
    /// <summary>
    /// Application service for building types and their categories. Only the create, update and
    /// delete methods carry an OperateLog attribute, so paged and list reads leave no operation-log
    /// entry; a new write method needs the attribute to be logged. Create returns the new id as a
    /// long inside AppSrvResult, while update and delete return a bare AppSrvResult.
    /// </summary>
    public interface IBuildingTypeAppService : IAppService
    {
        /// <summary>
        /// 获取楼栋类型分页列表
        /// </summary>
        /// <param name="search"></param>
        /// <returns></returns>
        Task<PageModelDto<BuildingTypeDto>> GetPagedAsync(BuildingTypeSearchPagedDto search);

        /// <summary>
        /// 获取楼栋类型列表
        /// </summary>
        /// <returns></returns>
        Task<List<BuildingTypeDto>> GetListAsync();

        /// <summary>
        /// 添加楼栋类型
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [OperateLog(LogName = "新增楼栋类型")]
        Task<AppSrvResult<long>> CreateAsync(BuildingTypeCreationDto input);

        /// <summary>
        /// 修改楼栋类型
        /// </summary>
        /// <param name="id"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [OperateLog(LogName = "修改楼栋类型")]
        Task<AppSrvResult> UpdateAsync(long id, BuildingTypeUpdationDto input);

        /// <summary>
        /// 删除楼栋类型类
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [OperateLog(LogName = "删除楼栋类型")]
        Task<AppSrvResult> DeleteAsync(long id);

        /// <summary>
        /// 获取楼栋类别分页列表
        /// </summary>
        /// <param name="search"></param>
        /// <returns></returns>
        Task<PageModelDto<BuildingCategoryDto>> GetPageCategorydAsync(BuildingCategorySearchPagedDto search);

        /// <summary>
        /// 获取楼栋类别列表
        /// </summary>
        /// <returns></returns>
        Task<List<BuildingCategoryDto>> GetCategoryListAsync();

        /// <summary>
        /// 添加楼栋类别
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [OperateLog(LogName = "新增楼栋类别")]
        Task<AppSrvResult<long>> CreateCategoryAsync(BuildingCategoryCreationDto input);

        /// <summary>
        /// 修改楼栋类别
        /// </summary>
        /// <param name="id"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [OperateLog(LogName = "修改楼栋类别")]
        Task<AppSrvResult> UpdateCategoryAsync(long id, BuildingCategoryUpdationDto input);

        /// <summary>
        /// 删除楼栋类别
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [OperateLog(LogName = "删除楼栋类别")]
        Task<AppSrvResult> DeleteCategoryAsync(long id);
    }
}
