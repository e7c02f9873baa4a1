using System.Collections.Generic;
using Peldatro.Shared.Application.Contracts.Material;
using System.Threading.Tasks;
using Peldatro.Shared.Application.Contracts.Attributes;
using Peldatro.Shared.Application.Contracts.Interfaces;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Solid.Application.Contracts.Dtos;
using Peldatro.Solid.Application.Contracts.Dtos.Cladding;
using Peldatro.Geometry;
using Peldatro.Solid.Application.Contracts.Dtos.Documentation;
using Peldatro.Shared.Application.Contracts.UserCenter;
using Peldatro.Solid.Application.Contracts.Dtos.WallOpening;
using Peldatro.Solid.Application.Contracts.Dtos.Room;
using Peldatro.Shared.Events;

namespace Peldatro.Solid.Application.Contracts.Services
{
    /// <summary>
    /// 三维实体service接口
    /// </summary>
    public interface ISolidAppService : IAppService
    {
        /// <summary>
        /// 处理典型层已改变事件
        /// </summary>
        Task<SolidChangeBaseDto> ProcessTypicalFloorsChanged(TypicalFloorsData typicalFloorsData);

        /// <summary>
        /// 提交实体
        /// </summary>
        /// <param name="relativeSketchIds">相关草图对象编号集合</param>
        /// <param name="inputs">需保存的实体对象</param>
        /// <param name="deletes">需删除的实体对象</param>
        /// <param name="structureConcreteMaterial">混凝土材质</param>
        /// <returns>三维实体对象</returns>
        Task<SolidChangeBaseDto> CommitSolidAsync(List<long> relativeSketchIds, SolidBaseInputDto[] inputs, SolidBaseInputDto[] deletes, StructureConcreteMaterial structureConcreteMaterial);

        /// <summary>
        /// 裁剪墙实体
        /// </summary>
        /// <param name="cutWallInputDTO">裁剪墙实体DTO</param>
        /// <returns>剖切面轮廓线</returns>
        Task<List<Segment>> CutWallAsync(CutWallInputDTO cutWallInputDTO, LoginUser loginUser);

        /// <summary>
        /// 保存外护墙实体
        /// </summary>
        /// <param name="claddingInputDTO">外护墙实体DTO</param>
        /// <returns>实体改变信息</returns>
        Task<SolidChangeBaseDto> SaveCladdingAsync(CladdingInputDTO claddingInputDTO);

        /// <summary>
        /// 绘制建筑立面图
        /// </summary>
        /// <param name="drawArchElevationInputDTO">建筑立面图输入DTO</param>
        /// <returns>建筑立面图轮廓线排序后的去重轮廓线集合</returns>
        Task<List<Segment>> DrawArchElevationAsync(DrawArchElevationInputDTO drawArchElevationInputDTO, LoginUser loginUser);

        /// <summary>
        /// 绘制建筑剖面图
        /// </summary>
        /// <param name="drawArchSectionInputDTO">建筑剖面图输入DTO</param>
        /// <returns>建筑剖面图轮廓线排序后的去重轮廓线集合</returns>
        Task<List<Segment>> DrawArchSectionAsync(DrawArchSectionInputDTO drawArchSectionInputDTO, LoginUser loginUser);

        /// <summary>
        /// 绘制建筑局部放大剖面图
        /// </summary>
        Task<List<Segment>> DrawArchEnlargedStairSectionAsync(DrawArchSectionInputDTO drawArchSectionInputDTO, LoginUser loginUser);

        /// <summary>
        /// 绘制建筑平面图
        /// </summary>
        Task<List<Segment>> DrawArchFloorPlanAsync(DrawArchFloorPlanInputDTO drawArchFloorPlanInputDTO, LoginUser loginUser);

        /// <summary>
        /// 根据建筑编号获取三维实体列表
        /// </summary>
        /// <param name="buildingId">建筑编号</param>
        /// <param name="structureConcreteMaterial">混凝土材质类型</param>
        Task<List<ShapeOutputBaseDto>> GetListAsync(long buildingId, StructureConcreteMaterial structureConcreteMaterial);

        /// <summary>
        /// 获取墙体开洞边框材质列表
        /// </summary>
        Task<PageModelDto<OpeningFrameMaterialDTO>> FrameMaterialGetListAsync(FrameMaterialSearchPagedDTO search);

        /// <summary>
        /// 设置开洞边框材质
        /// </summary>
        /// <param name="solidOpeningFrameId">实体开洞对象编号</param>
        /// <param name="materialId">材质编号</param>
        /// <param name="materialName">材质名称</param>
        /// <param name="texturingName">材质贴图名称</param>
        /// <param name="texturingUrl">材质贴图地址</param>
        /// <param name="generalHatchName">大样图填充名称</param>
        /// <param name="generalHatchContent">大样图填充内容</param>
        /// <param name="detailHatchName">详细图填充名称</param>
        /// <param name="detailHatchContent">详细图填充内容</param>
        Task SetFrameMaterialAsync(long solidOpeningFrameId, long materialId, string materialName, string texturingName, string texturingUrl,
            string generalHatchName, string generalHatchContent, string detailHatchName, string detailHatchContent);

        /// <summary>
        /// 根据三维实体信息保存实体
        /// </summary>
        /// <param name="structureConcreteMaterial">混凝土材质枚举</param>
        /// <param name="relativeSketchIds">相关草图对象编号集合</param>
        /// <returns>实体改变结果对象</returns>
        [OperateLog(LogName = "保存实体")]
        Task<SolidChangeBaseDto> SaveAsync(SolidBaseInputDto[] inputs, StructureConcreteMaterial structureConcreteMaterial, List<long> relativeSketchIds);

        /// <summary>
        /// 处理房间类型改变
        /// </summary>
        /// <param name="roomInputDTO">房间类型改变后的房间输入对象</param>
        /// <returns>三维实体改变对象</returns>
        Task<SolidChangeBaseDto> ProcessRoomTypeChange(RoomInputDTO roomInputDTO);

        /// <summary>
        /// 根据草图删除三维实体
        /// </summary>
        /// <param name="inputs">需删除的实体封装对象集合</param>
        /// <param name="structureConcreteMaterial">混凝土材质类型</param>
        /// <param name="relativeSketchIds">相关草图对象编号集合</param>
        /// <returns>三维实体集合</returns>
        [OperateLog(LogName = "删除实体")]
        Task<(List<ShapeOutputBaseDto>, List<ShapeOutputBaseDto>)> DeleteBySketchAsync(SolidBaseInputDto[] inputs, StructureConcreteMaterial structureConcreteMaterial, List<long> relativeSketchIds);

        /// <summary>
        /// 合并外护墙
        /// </summary>
        /// <param name="buildingId">当前建筑编号</param>
        Task<SolidChangeBaseDto> MergeOuterCladdingAsync(long buildingId);

        /// <summary>
        /// 计算外护墙
        /// </summary>
        Task<SolidChangeBaseDto> ComputeOuterCladdingAsync(SolidRoomInputDTO[] solidRoomInputs, StructureConcreteMaterial structureConcreteMaterial);
    }
}
