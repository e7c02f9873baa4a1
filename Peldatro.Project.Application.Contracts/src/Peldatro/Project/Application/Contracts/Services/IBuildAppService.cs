using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Shared.Application.Contracts.Interfaces;
using Peldatro.Project.Application.Contracts.Dtos;
using System.Collections.Generic;
using System.Threading.Tasks;
using Peldatro.Shared.Application.Contracts.ResultModels;
using Peldatro.Shared.Application.Contracts.Attributes;
using Peldatro.Project.Application.Contracts.Dtos.Building;

namespace Peldatro.Project.Application.Contracts.Services
{
    /// <summary>
    /// Building operations: paging, CRUD, measures tables, ordering, typical and physical floors,
    /// and edit locking. The userId arguments identify the caller for ownership and audit.
    /// </summary>
    public interface IBuildAppService : IAppService
    {
        /// <summary>
        /// 使用条件查询获取分页结果
        /// </summary>
        /// <param name="search"></param>
        /// <param name="buildingIds"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        Task<PageModelDto<BuildingDto>> GetPagedAsync(BuildingSearchPagedDto search, List<long> buildingIds, long userId);

        /// <summary>
        /// 获取建筑实体
        /// </summary>
        /// <param name="buildingId"></param>
        /// <returns></returns>
        Task<BuildingDto> BuildingGetAsync(long buildingId);

        /// <summary>
        /// 获取建筑信息实体
        /// </summary>
        /// <param name="buildingId"></param>
        /// <returns></returns>
        Task<BuildingInfoDTO> BuildingInfoGetAsync(long buildingId);

        /// <summary>
        /// Returns an ordinal number for the building. It is synchronous, unlike the other members.
        /// </summary>
        int GetBuildingNumber(long buildingId);

        /// <summary>
        /// 新增楼栋
        /// </summary>
        /// <param name="input"></param>
        /// <param name="userId"></param>
        /// <returns>返回新增楼栋的Id</returns>
        [OperateLog(LogName = "新增楼栋")]
        Task<AppSrvResult<long>> CreateAsync(BuildingCreationDto input, long userId);

        /// <summary>
        /// Applies a BuildingUpdationDto, including its replacement list of measures tables, on
        /// behalf of userId.
        /// </summary>
        Task<AppSrvResult> UpdateBuilding(BuildingUpdationDto input, long userId);

        /// <summary>
        /// 新增建筑面积测算表
        /// </summary>
        /// <param name="buildingMeasuresTable"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        Task<AppSrvResult<long>> AddBuildingMeasuresTable(BuildingMeasuresTableBaseDto buildingMeasuresTable, long userId);

        /// <summary>
        /// 修改建筑面积测算表
        /// </summary>
        /// <param name="buildingMeasuresTable"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        Task<AppSrvResult> UpdateBuildingMeasuresTable(BuildingMeasuresTableBaseDto buildingMeasuresTable, long userId);

        /// <summary>
        /// 建筑面积测算表详情
        /// </summary>
        /// <param name="buildingId"></param>
        /// <returns></returns>
        Task<List<BuildingMeasuresTableDto>> BuildingMeasuresTableGetList(long buildingId);

        /// <summary>
        /// 楼栋排序
        /// </summary>
        /// <param name="ajustDto"></param>
        /// <returns></returns>
        Task<AppSrvResult> BuildingOrderAjust(BuildingOrderAjustDto ajustDto);

        /// <summary>
        /// 根据id删除楼栋
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [OperateLog(LogName = "删除楼栋")]
        Task<AppSrvResult> DeleteAsync(long id);

        /// <summary>
        /// Deletes one building measures table row by its own Id, not by building Id.
        /// </summary>
        Task<AppSrvResult> DeleteBuildingMeasuresTableAsync(long id);

        /// <summary>
        /// Typical floors of a building, without their physical floors filled in.
        /// </summary>
        Task<List<TypicalFloorsDto>> GetFloorListByBuildingIdAsync(long buildingId);

        /// <summary>
        /// Typical floors of a building, each with its PhysicalFloors list filled in.
        /// </summary>
        Task<List<TypicalFloorsDto>> GetFloorDetailListByBuildingIdAsync(long buildingId);

        /// <summary>
        /// Physical floors of a building that are not yet assigned to any typical floor.
        /// </summary>
        Task<List<PhysicalFloorsDto>> GetUnPhyFloorListByBuildingIdAsync(long buildingId);

        /// <summary>
        /// Physical floors grouped under one typical floor.
        /// </summary>
        Task<List<PhysicalFloorsDto>> GetPhyFloorListByTypicalFloorIdAsync(long typicalFloorId);

        /// <summary>
        /// All physical floors of a building.
        /// </summary>
        Task<List<PhysicalFloorsDto>> GetPhyFloorListByBuildingIdAsync(long buildingId);

        /// <summary>
        /// 修改楼栋典型层
        /// </summary>
        /// <param name="input">修改dto</param>
        /// <param name="userId">修改操作人ID</param>
        /// <returns></returns>
        [OperateLog(LogName = "修改楼栋典型层")]
        Task<AppSrvResult> UpdateTypicalFloorsAsync(TypicalFloorsUpdationDto input, long userId);

        /// <summary>
        /// 典型层编辑锁
        /// </summary>
        /// <param name="buildingId">楼栋ID</param>
        /// <param name="userId">请求用户</param>
        /// <returns></returns>
        Task<AppSrvResult<string>> TypicalFloorsEditLockGet(long buildingId, long userId);

        /// <summary>
        /// 获取楼栋详细信息
        /// </summary>
        /// <param name="buildingId"></param>
        /// <returns></returns>
        Task<BuildingDetailInfoDTO> BuildingDetailInfoGetAsync(long buildingId);
    }
}
