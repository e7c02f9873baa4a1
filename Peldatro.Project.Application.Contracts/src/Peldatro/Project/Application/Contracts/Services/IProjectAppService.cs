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
    /// Application service for projects and their project-scoped data: cladding, concrete, masonry,
    /// panel and metal materials, room schedules, room categories and types, hatch patterns and
    /// decorative trims. Only project create, update and delete carry an OperateLog attribute, so
    /// none of the material, room, pattern or trim writes records an operation-log name. Most
    /// writes take the acting user id as a separate argument. Deletes that take only an id, and the
    /// TexturingType writes, do not. Material DTOs are qualified with the Shared namespace because
    /// that namespace and the Project Dtos namespace are both imported here.
    /// </summary>
    public interface IProjectAppService : IAppService
    {
        /// <summary>
        /// Returns an unpaged list of all projects, unlike ProjectGetList, which is paged by its
        /// search DTO.
        /// </summary>
        Task<List<ProjectDto>> GetSimpleAsync();

        /// <summary>
        /// Fetches a single project by its id.
        /// </summary>
        Task<ProjectDto> ProjectGetAsync(long id);

        /// <summary>
        /// This is the paged project search. It is synchronous, unlike the other project reads.
        /// </summary>
        PageModelDto<ProjectDto> ProjectGetList(ProjectSearchPagedDto search);

        /// <summary>
        /// Create takes the acting user's id and a separate name string alongside the DTO. It
        /// returns the new project id.
        /// </summary>
        [OperateLog(LogName = "新增项目")]
        Task<AppSrvResult<long>> CreateAsync(ProjectCreationDto input, long userId,string name);

        /// <summary>
        /// Update and delete both take the acting user's id, and both record an operation-log name.
        /// </summary>
        [OperateLog(LogName = "修改项目")]
        Task<AppSrvResult> UpdateAsync(long id, ProjectUpdationDto input, long userId);

        /// <summary>
        /// Deletes a project by id on behalf of the acting user.
        /// </summary>
        [OperateLog(LogName = "删除项目")]
        Task<AppSrvResult> DeleteAsync(long id, long userId);


        /// <summary>
        /// 添加项目幕墙材料
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult<long>> ProjectCladdingMaterialAddAsync(Shared.Application.Contracts.Dtos.CladdingMaterialDto input, long userId);

        /// <summary>
        /// 批量添加项目幕墙材料
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult> ProjectCladdingMaterialBatchAddAsync(MaterialBatchSaveDto input, long userId);

        /// <summary>
        /// 更改项目幕墙材料
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult> ProjectCladdingMaterialUpdateAsync(Shared.Application.Contracts.Dtos.CladdingMaterialDto input, long userId);

        /// <summary>
        /// 批量删除项目幕墙材料
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult> ProjectCladdingMaterialBatchDelete(CladdingMaterialBatchDeleteDto input, long userId);

        /// <summary>
        /// 根据幕墙材料Id获取项目幕墙材料
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Shared.Application.Contracts.Dtos.CladdingMaterialDto ProjectCladdingMaterialGet(long id);

        /// <summary>
        /// 查询指定项目的幕墙材料列表
        /// </summary>
        /// <param name="search"></param>
        /// <returns></returns>
        Task<PageModelDto<Shared.Application.Contracts.Dtos.MaterialBaseDto>> ProjectCladdingMaterialGetListAsync(MaterialSearchPagedDto search);

        /// <summary>
        /// 查询指定项目的幕墙材料详情列表
        /// </summary>
        /// <param name="search"></param>
        /// <returns></returns>
        Task<PageModelDto<Shared.Application.Contracts.Dtos.CladdingMaterialDto>> ProjectCladdingMaterialGetDetailListAsync(MaterialSearchPagedDto search);

        /// <summary>
        /// 对幕墙材料排序
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        AppSrvResult AjustCladdingMaterialOrder(CladdingMaterialOrderAjustDTO dto);

        /// <summary>
        /// 添加项目混凝土材料
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult<long>> ProjectConcreteMaterialAddAsync(Shared.Application.Contracts.Dtos.ConcreteMaterialDto input, long userId);

        /// <summary>
        /// 批量添加项目混凝土材料
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult> ProjectConcreteMaterialBatchAddAsync(MaterialBatchSaveDto input, long userId);

        /// <summary>
        /// 更改项目混凝土材料
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult> ProjectConcreteMaterialUpdateAsync(Shared.Application.Contracts.Dtos.ConcreteMaterialDto input, long userId);

        /// <summary>
        /// 根据混凝土材料Id获取项目混凝土材料
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Shared.Application.Contracts.Dtos.ConcreteMaterialDto ProjectConcreteMaterialGet(long id);

        /// <summary>
        /// 查询指定项目的混凝土材料分页列表
        /// </summary>
        /// <param name="search"></param>
        /// <returns></returns>
        Task<PageModelDto<Shared.Application.Contracts.Dtos.MaterialBaseDto>> ProjectConcreteMaterialGetListAsync(MaterialSearchPagedDto search);

        /// <summary>
        /// 查询指定项目的混凝土材料详情分页列表
        /// </summary>
        /// <param name="search"></param>
        /// <returns></returns>
        Task<PageModelDto<Shared.Application.Contracts.Dtos.ConcreteMaterialDto>> ProjectConcreteMaterialGetDetailListAsync(MaterialSearchPagedDto search);

        /// <summary>
        /// 批量删除项目混凝土材料
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult> ProjectConcreteMaterialBatchDelete(MaterialBatchDeleteDto input, long userId);

        /// <summary>
        /// 添加项目砌筑材料
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult<long>> ProjectMasonryMaterialAddAsync(Shared.Application.Contracts.Dtos.MasonryMaterialDto input, long userId);

        /// <summary>
        /// 批量添加项目砌筑材料
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult> ProjectMasonryMaterialBatchAddAsync(MaterialBatchSaveDto input, long userId);

        /// <summary>
        /// 更改项目砌筑材料
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult> ProjectMasonryMaterialUpdateAsync(Shared.Application.Contracts.Dtos.MasonryMaterialDto input, long userId);

        /// <summary>
        /// 根据砌筑材料Id获取项目砌筑材料
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Shared.Application.Contracts.Dtos.MasonryMaterialDto ProjectMasonryMaterialGet(long id);

        /// <summary>
        /// 查询指定项目的砌筑材料分页列表
        /// </summary>
        /// <param name="search"></param>
        /// <returns></returns>
        Task<PageModelDto<Shared.Application.Contracts.Dtos.MaterialBaseDto>> ProjectMasonryMaterialGetListAsync(MaterialSearchPagedDto search);

        /// <summary>
        /// 查询指定项目的砌筑材料详情分页列表
        /// </summary>
        /// <param name="search"></param>
        /// <returns></returns>
        Task<PageModelDto<Shared.Application.Contracts.Dtos.MasonryMaterialDto>> ProjectMasonryMaterialGetDetailListAsync(MaterialSearchPagedDto search);

        /// <summary>
        /// 批量删除项目砌筑材料
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult> ProjectMasonryMaterialBatchDelete(MaterialBatchDeleteDto input, long userId);

        /// <summary>
        /// 添加项目面板材料
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult<long>> ProjectPanelMaterialAddAsync(Shared.Application.Contracts.Dtos.PanelMaterialDto input, long userId);

        /// <summary>
        /// 批量添加项目面板材料
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult> ProjectPanelMaterialBatchAddAsync(MaterialBatchSaveDto input, long userId);

        /// <summary>
        /// 更改项目面板材料
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult> ProjectPanelMaterialUpdateAsync(Shared.Application.Contracts.Dtos.PanelMaterialDto input, long userId);

        /// <summary>
        /// 根据面板材料Id获取项目面板材料
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Shared.Application.Contracts.Dtos.PanelMaterialDto ProjectPanelMaterialGet(long id);

        /// <summary>
        /// 查询指定项目的面板材料分页列表
        /// </summary>
        /// <param name="search"></param>
        /// <returns></returns>
        Task<PageModelDto<Shared.Application.Contracts.Dtos.MaterialBaseDto>> ProjectPanelMaterialGetListAsync(MaterialSearchPagedDto search);

        /// <summary>
        /// 查询指定项目的面板材料详情分页列表
        /// </summary>
        /// <param name="search"></param>
        /// <returns></returns>
        Task<PageModelDto<Shared.Application.Contracts.Dtos.PanelMaterialDto>> ProjectPanelMaterialGetDetailListAsync(MaterialSearchPagedDto search);

        /// <summary>
        /// 批量删除项目面板材料
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult> ProjectPanelMaterialBatchDelete(MaterialBatchDeleteDto input, long userId);

        /// <summary>
        /// 添加项目金属材料
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult<long>> ProjectMetalMaterialAddAsync(Shared.Application.Contracts.Dtos.MetalMaterialDto input, long userId);

        /// <summary>
        /// 批量添加项目金属材料
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult> ProjectMetalMaterialBatchAddAsync(MaterialBatchSaveDto input, long userId);

        /// <summary>
        /// 更改项目金属材料
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult> ProjectMetalMaterialUpdateAsync(Shared.Application.Contracts.Dtos.MetalMaterialDto input, long userId);

        /// <summary>
        /// 根据金属材料Id获取项目金属材料
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Shared.Application.Contracts.Dtos.MetalMaterialDto ProjectMetalMaterialGet(long id);

        /// <summary>
        /// 查询指定项目的金属材料分页列表
        /// </summary>
        /// <param name="search"></param>
        /// <returns></returns>
        Task<PageModelDto<Shared.Application.Contracts.Dtos.MaterialBaseDto>> ProjectMetalMaterialGetListAsync(MaterialSearchPagedDto search);

        /// <summary>
        /// 查询指定项目的金属材料详情分页列表
        /// </summary>
        /// <param name="search"></param>
        /// <returns></returns>
        Task<PageModelDto<Shared.Application.Contracts.Dtos.MetalMaterialDto>> ProjectMetalMaterialGetDetailListAsync(MaterialSearchPagedDto search);

        /// <summary>
        /// 批量删除项目金属材料
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult> ProjectMetalMaterialBatchDelete(MaterialBatchDeleteDto input, long userId);
        /// <summary>
        /// 增加项目 房间明细表
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult<long>> RoomMeasuresTableAddAsync(RoomMeasuresTableDto input, long userId);
        /// <summary>
        /// 修改项目 房间明细表
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult> RoomMeasuresTableUpdateAsync(RoomMeasuresTableDto input, long userId);
        /// <summary>
        /// 根据ID删除 房间明细表
        /// </summary>
        /// <param name="roomMeasuresTableId"></param>
        /// <returns></returns>
        Task<AppSrvResult> RoomMeasuresTableDeleteAsync(long roomMeasuresTableId);

        /// <summary>
        /// 根据项目ID查询 房间明细表
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="buildingTypeId"></param>
        /// <returns></returns>
        List<RoomMeasuresTableDto> RoomMeasuresTableGetList(long projectId, long buildingTypeId);
        /// <summary>
        /// 根据项目ID查询,楼栋类型树
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        List<ProjectBuildingTypeDto> RoomMeasuresTableGetTree(long projectId);
        /// <summary>
        /// 增加项目房间类别
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult<long>> RoomCategoryAddAsync(RoomCategoryDto input, long userId);
        /// <summary>
        /// 修改项目房间类别
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult> RoomCategoryUpdateAsync(RoomCategoryDto input, long userId);
        /// <summary>
        /// 根据ID删除项目房间类别
        /// </summary>
        /// <param name="roomCategoryId"></param>
        /// <returns></returns>
        Task<AppSrvResult> RoomCategoryDeleteAsync(long roomCategoryId);

        /// <summary>
        /// 查询项目房间类别
        /// </summary>
        /// <param name="search"></param>
        /// <returns></returns>
        Task<PageModelDto<RoomCategoryDto>> RoomCategoryGetListAsync(RoomCategorySearchPagedDto search);

        /// <summary>
        /// 增加项目房间类型
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult<long>> RoomTypeAddAsync(RoomTypeDto input, long userId);

        /// <summary>
        /// 修改项目房间类型
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult> RoomTypeUpdateAsync(RoomTypeDto input, long userId);
        /// <summary>
        /// 根据ID删除项目RoomType
        /// </summary>
        /// <param name="roomTypeId"></param>
        /// <returns></returns>
        Task<AppSrvResult> RoomTypeDeleteAsync(long roomTypeId);

        /// <summary>
        /// 查询项目RoomType
        /// </summary>
        /// <param name="search"></param>
        /// <returns></returns>
        Task<PageModelDto<RoomTypeDto>> RoomTypeGetListAsync(RoomTypeSearchPagedDto search);

        /// <summary>
        /// 增加项目装饰图案
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult<long>> HatchPatternAddAsync(HatchPatternDto input, long userId);
        /// <summary>
        /// 修改项目装饰图案
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult> HatchPatternUpdateAsync(HatchPatternDto input, long userId);
        /// <summary>
        /// 根据ID删除项目装饰图案
        /// </summary>
        /// <param name="hatchPatternId"></param>
        /// <returns></returns>
        Task<AppSrvResult> HatchPatternDeleteAsync(long hatchPatternId);
        /// <summary>
        /// 根据ID查询装饰图案
        /// </summary>
        /// <param name="hatchPatternId"></param>
        /// <returns></returns>
        HatchPatternDto HatchPatternGet(long hatchPatternId);

        /// <summary>
        /// 查询项目装饰图案
        /// </summary>
        /// <param name="search"></param>
        /// <returns></returns>
        Task<PageModelDto<HatchPatternBaseDto>> HatchPatternGetListAsync(ShapeSearchPagedDto search, long userId);

        /// <summary>
        /// 增加项目装饰大类
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult<long>> TexturingTypeAddAsync(TexturingTypeDTO input);
        /// <summary>
        /// 修改项目装饰大类
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult> TexturingTypeUpdateAsync(TexturingTypeDTO input);
        /// <summary>
        /// 根据ID删除项目装饰大类
        /// </summary>
        /// <param name="texturingTypeId"></param>
        /// <returns></returns>
        Task<AppSrvResult> TexturingTypeDeleteAsync(long texturingTypeId);
        /// <summary>
        /// 根据ID查询装饰大类
        /// </summary>
        /// <param name="texturingTypeId"></param>
        /// <returns></returns>
        TexturingTypeDTO TexturingTypeGet(long texturingTypeId);

        /// <summary>
        /// 查询项目装饰大类
        /// </summary>
        /// <param name="search"></param>
        /// <returns></returns>
        Task<PageModelDto<TexturingTypeDTO>> TexturingTypeGetListAsync(ShapeSearchPagedDto search);
        /// <summary>
        /// 增加项目 装饰线
        /// </summary>
        /// <param name="input"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        Task<AppSrvResult<long>> TexturingAddAsync(TexturingDto input, long userId);

        /// <summary>
        /// 修改项目 装饰线
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<AppSrvResult> TexturingUpdateAsync(TexturingDto input, long userId);

        /// <summary>
        /// 根据ID删除项目装饰线
        /// </summary>
        /// <param name="texturingId"></param>
        /// <returns></returns>
        Task<AppSrvResult> TexturingDeleteAsync(long texturingId);

        /// <summary>
        /// 根据ID查询 装饰线
        /// </summary>
        /// <param name="texturingId"></param>
        /// <returns></returns>
        TexturingDto TexturingGet(long texturingId);

        /// <summary>
        /// 查询项目装饰线
        /// </summary>
        /// <param name="search"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        Task<PageModelDto<TexturingBaseDto>> TexturingGetListAsync(ShapeSearchPagedDto search, long userId);

        /// <summary>
        /// 初始化项目材料缓存，退还分配未使用的材料编码
        /// </summary>
        /// <returns></returns>
        Task<AppSrvResult> InitProjectMaterialCacheAsync();
    }
}
