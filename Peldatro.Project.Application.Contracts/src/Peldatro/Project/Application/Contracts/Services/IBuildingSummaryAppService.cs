using Peldatro.Project.Application.Contracts.Dtos;
using Peldatro.Shared.Application.Contracts.Attributes;
using Peldatro.Shared.Application.Contracts.Interfaces;
using Peldatro.Shared.Application.Contracts.ResultModels;
using System.Threading.Tasks;

namespace Peldatro.Project.Application.Contracts.Services
{
    /// <summary>
    /// 建筑工料汇总
    /// </summary>
    public interface IBuildingSummaryAppService: IAppService
    {
        /// <summary>
        /// 获取建筑工料汇总值
        /// </summary>
        /// <param name="building"></param>
        /// <returns></returns>
        Task<BuildingSummaryDTO> GetSummaryAsync(long building);

        /// <summary>
        /// 创建建筑工料汇总
        /// </summary>
        /// <param name="buildingSummaryDTO"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        Task<AppSrvResult<long>> CreateSummaryAsync(BuildingSummaryDTO buildingSummaryDTO, long userId);

        /// <summary>
        /// 删除建筑工料汇总
        /// </summary>
        /// <param name="summaryId"></param>
        /// <returns></returns>
        Task<AppSrvResult> DeleteSummaryAsync(long summaryId);

        /// <summary>
        /// 修改建筑工料汇总
        /// </summary>
        /// <param name="buildingSummaryDTO"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        Task<AppSrvResult> UpdateSummaryAsync(BuildingSummaryDTO buildingSummaryDTO, long userId);

        /// <summary>
        /// 根据建筑类型获取工料汇总模板
        /// </summary>
        /// <param name="buildingCategoryId"></param>
        /// <param name="buildingTypeId"></param>
        /// <returns></returns>
        Task<BuildingSummaryTemplateDTO> GetBuildingSummaryTemplateAsync(long buildingCategoryId, long buildingTypeId);

        /// <summary>
        /// 创建工料汇总模板
        /// </summary>
        /// <param name="templateDto"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        Task<AppSrvResult<long>> CreateBuildingSummaryTemplateAsync(BuildingSummaryTemplateDTO templateDto, long userId);

        /// <summary>
        /// 新增工料子项模板
        /// </summary>
        /// <param name="input"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        [UnitOfWork]
        Task<AppSrvResult<long>> CreateSummaryTemplateItemAsync(BuildingSummaryTemplateItemCreateDto input, long userId);

        /// <summary>
        /// Creates the summary template for a category and type pair.
        /// BuildingTypeDto.IsSummaryTemplateInitialized reports whether this has been done for a
        /// type. It returns the new template Id.
        /// </summary>
        Task<AppSrvResult<long>> InitBuildingSummaryTemplateAsync(BuildingSummaryTemplateInitializeDTO initializeDTO, long userId);

        /// <summary>
        /// 修改工料汇总模板
        /// </summary>
        /// <param name="templateDto"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        Task<AppSrvResult> UpdateBuildingSummaryTemplateAsync(BuildingSummaryTemplateDTO templateDto, long userId);

        /// <summary>
        /// 删除工料汇总模板
        /// </summary>
        /// <param name="templateId"></param>
        /// <returns></returns>
        Task<AppSrvResult> DeleteBuildingSummaryTemplateAsync(long templateId);

        /// <summary>
        /// 修改工料子项模板
        /// </summary>
        /// <param name="input"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        [UnitOfWork]
        Task<AppSrvResult> UpdateSummaryTemplateItemAsync(BuildingSummaryTemplateItemCreateDto input, long userId);

        /// <summary>
        /// 删除工料子项模板
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns></returns>
        Task<AppSrvResult> DeleteSummaryTemplateItemAsync(long itemId);
    }
}
