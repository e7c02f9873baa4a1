using Peldatro.Shared.Application.Contracts;
using System.Collections.Generic;
using System.Threading.Tasks;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Zoning.Application.Contracts.DTOs;

namespace Peldatro.Zoning.Application.Contracts.Services
{
    /// <summary>
    /// 应用程序服务契约
    /// </summary>
    public interface IZoningService
    {
        /// <summary>
        /// 生成标准楼层分户对象
        /// </summary>
        /// <param name="typicalFloorId"></param>
        /// <returns></returns>
        Task<List<ZoneBaseOutput>> CreateTypicalFloorSuiteZones(long buildingId, long typicalFloorId);

        /// <summary>
        /// 生成楼栋分户对象
        /// </summary>
        /// <param name="buildingId"></param>
        /// <returns></returns>
        Task<BuildingZoneOutputDTO> CreateBuildingSuiteZoneAsync(long buildingId);
    }
}
