using Peldatro.Abstract.Enum;
using Peldatro.Documentation.Application.Contracts.DTOs;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Shared.Application.Contracts.ResultModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Peldatro.Documentation.Application.Contracts.Services
{
    /// <summary>
    /// 图纸子集管理接口
    /// </summary>
    public interface IDocumentationAppService
    {
        #region 图块模板管理

        /// <summary>
        /// 添加图块模板
        /// </summary>
        /// <param name="name"></param>
        /// <param name="phase"></param>
        /// <param name="fileContent"></param>
        /// <param name="fileType"></param>
        /// <param name="userId"></param>
        /// <param name="operatorId"></param>
        /// <returns></returns>
        AppSrvResult<long> AddFileBlockTemplate(string name, DesignPhase phase, byte[] fileContent, DrawingFileType fileType, long userId, long operatorId);
        /// <summary>
        /// 更新图块模板
        /// </summary>
        /// <param name="blockTemplate"></param>
        /// <param name="operatorId"></param>
        /// <returns></returns>
        AppSrvResult UpdateBlockTemplateBase(BlockTemplateDTO blockTemplate, long operatorId);

        /// <summary>
        /// 删除图块模板
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        AppSrvResult DeleteBlockTemplate(long id);

        /// <summary>
        /// 查询图块模板
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        BlockTemplateDTO BlockTemplateGet(long id);

        /// <summary>
        /// 查询图块模板列表
        /// </summary>
        /// <param name="search"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        PageModelDto<BlockTemplateDTO> BlockTemplateGetList(BlockTemplateSearchPagedDTO search, long userId);
        #endregion
        #region 图纸集管理
        /// <summary>
        /// 初始化图纸套
        /// </summary>
        /// <param name="buildingId"></param>
        /// <param name="operatorId"></param>
        /// <param name="sheetSetType"></param>
        /// <returns></returns>
        Task<AppSrvResult<SheetSetDTO>> InitSheetSet(long buildingId, long operatorId, SheetSetType sheetSetType);

        /// <summary>
        /// 新增图纸集
        /// </summary>
        /// <param name="sheetSet"></param>
        /// <param name="userId"></param>
        /// <param name="operatorId"></param>
        /// <returns></returns>
        Task<AppSrvResult<long>> AddSheetSet(SheetSetDTO sheetSet, long userId, long operatorId);

        /// <summary>
        /// 计算图纸集
        /// </summary>
        /// <param name="req"></param>
        /// <param name="operatorId"></param>
        /// <returns></returns>
        Task<AppSrvResult<SheetSetDTO>> ComputeSheetSet(SheetComputeReqDTO req, long operatorId);

        /// <summary>
        /// 计算图块
        /// </summary>
        /// <param name="req"></param>
        /// <param name="operatorId"></param>
        /// <returns></returns>
        Task<AppSrvResult<List<DrawingDTO>>> ComputeDrawings(SheetComputeReqDTO req, long operatorId);

        /// <summary>
        /// 更新图纸集
        /// </summary>
        /// <param name="sheetSet"></param>
        /// <param name="operatorId"></param>
        /// <returns></returns>
        AppSrvResult UpdateSheetSetBase(SheetSetDTO sheetSet, long operatorId);

        /// <summary>
        /// 删除图纸集
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        AppSrvResult DeleteSheetSet(long id);

        /// <summary>
        /// 查询图纸集
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Task<SheetSetDTO> SheetSetGet(long id);

        /// <summary>
        /// 查询某楼栋的图纸集
        /// </summary>
        /// <param name="buildingId"></param>
        /// <param name="sheetSetType"></param>
        /// <returns></returns>
        Task<AppSrvResult<SheetSetDTO>> SheetSetGet(long buildingId, SheetSetType sheetSetType);

        /// <summary>
        /// 查询图纸集列表
        /// </summary>
        /// <param name="search"></param>
        /// <returns></returns>
        PageModelDto<SheetSetDTO> SheetSetGetList(SheetSetSearchPagedDTO search);
        #endregion


        #region 图纸子集管理
        /// <summary>
        /// 查询图纸子集
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="ownerId"></param>
        /// <returns></returns>
        Task<AppSrvResult<SheetSubSetDTO>> SheetSubSetGet(long sid, long ownerId);

        /// <summary>
        /// 新增图纸
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="sid"></param>
        /// <param name="operatorId"></param>
        /// <returns></returns>
        Task<AppSrvResult<long>> AddSheet(SheetOperationDTO sheet, long sid, long operatorId);

        /// <summary>
        /// 更新图纸基本信息
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="operatorId"></param>
        /// <returns></returns>
        AppSrvResult UpdateSheetBase(SheetOperationDTO sheet, long operatorId);

        /// <summary>
        /// 更新指定图纸子集和图块模板下的图纸
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="sheetSubSetId"></param>
        /// <param name="operatorId"></param>
        /// <returns></returns>
        Task<AppSrvResult> UpdateSheet(SheetOperationDTO sheet, long sheetSubSetId, long operatorId);

        /// <summary>
        /// 批量操作图纸
        /// </summary>
        /// <param name="operations"></param>
        /// <param name="operatorId"></param>
        /// <returns></returns>
        Task<AppSrvResult> SheetBatchOperate(SheetBatchOperationsDTO operations, long operatorId);

        /// <summary>
        /// 查询图纸集的图纸列表
        /// </summary>
        /// <param name="sheetSubSetId"></param>
        /// <returns></returns>
        List<SheetDTO> SheetGetList(long sheetSubSetId);

        /// <summary>
        /// 删除图纸
        /// </summary>
        /// <param name="sheetId"></param>
        /// <returns></returns>
        AppSrvResult DeleteSheet(long sheetId);

        #endregion


        #region 图块管理
        /// <summary>
        /// 新增图块
        /// </summary>
        /// <param name="drawing"></param>
        /// <param name="sheetSubSetId"></param>
        /// <param name="operatorId"></param>
        /// <returns></returns>
        Task<AppSrvResult<long>> AddDrawing(DrawingOperationDTO drawing, long sheetSubSetId, long operatorId);

        /// <summary>
        /// 更新图块基本信息
        /// </summary>
        /// <param name="drawing"></param>
        /// <param name="sheetSubSetId"></param>
        /// <param name="operatorId"></param>
        /// <returns></returns>
        AppSrvResult UpdateDrawingBase(DrawingOperationDTO drawing, long sheetSubSetId, long operatorId);

        /// <summary>
        /// 更新指定图纸子集下的图块
        /// </summary>
        /// <param name="drawing"></param>
        /// <param name="sheetSubSetId"></param>
        /// <param name="operatorId"></param>
        /// <returns></returns>
        AppSrvResult UpdateDrawing(DrawingOperationDTO drawing, long sheetSubSetId, long operatorId);

        /// <summary>
        /// 批量操作图块
        /// </summary>
        /// <param name="operations"></param>
        /// <param name="operatorId"></param>
        /// <returns></returns>
        Task<AppSrvResult> DrawingBatchOperate(DrawingBatchOperationDTO operations, long operatorId);

        /// <summary>
        /// 查询图纸集的图块列表
        /// </summary>
        /// <param name="sheetSubSetId"></param>
        /// <returns></returns>
        List<DrawingDTO> DrawingGetList(long sheetSubSetId);

        /// <summary>
        /// 删除图块
        /// </summary>
        /// <param name="drawingId"></param>
        /// <returns></returns>
        AppSrvResult DeleteDrawing(long drawingId);

        /// <summary>
        /// 移动图块到指定图纸
        /// </summary>
        /// <param name="sheetId"></param>
        /// <param name="drawingIds"></param>
        /// <param name="operatorId"></param>
        /// <returns></returns>
        AppSrvResult MoveDrawings(long sheetId, List<DrawingMoveDTO> drawingIds, long operatorId);

        #endregion

        #region 水平相机管理
        /// <summary>
        /// 增加水平剖面
        /// </summary>
        /// <param name="cameraDTO"></param>
        /// <param name="operatorId"></param>
        /// <returns></returns>
        AppSrvResult<long> AddHorizontalCamera(HorizontalCameraInputDTO cameraDTO, long operatorId);

        /// <summary>
        /// 编辑水平剖面
        /// </summary>
        /// <param name="cameraDTO"></param>
        /// <param name="operatorId"></param>
        /// <returns></returns>
        AppSrvResult UpdateHorizontalCamera(HorizontalCameraInputDTO cameraDTO, long operatorId);

        /// <summary>
        /// 删除水平剖面
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        AppSrvResult DeleteHorizontalCamera(long id);

        #endregion

        #region 垂直相机管理
        /// <summary>
        /// 增加垂直剖面
        /// </summary>
        /// <param name="cameraDTO"></param>
        /// <param name="operatorId"></param>
        /// <returns></returns>
        AppSrvResult<long> AddVerticalCamera(VerticalCameraInputDTO cameraDTO, long operatorId);


        /// <summary>
        /// 编辑垂直剖面
        /// </summary>
        /// <param name="cameraDTO"></param>
        /// <param name="operatorId"></param>
        /// <returns></returns>
        AppSrvResult UpdateVerticalCamera(VerticalCameraInputDTO cameraDTO, long operatorId);


        /// <summary>
        /// 删除垂直剖面
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        AppSrvResult DeleteVerticalCamera(long id);


        /// <summary>
        /// 获取相机楼层的信息
        /// </summary>
        /// <param name="id"></param>
        /// <param name="drawingId"></param>
        /// <returns></returns>
        Task<AppSrvResult<DrawingCameraFloorInfoDto>> GetCameraFloorInfo(long id, long drawingId);

        #endregion
    }
}
