/*
 * Defines the service contract for elevator data in two groups, prototypes and instances, each
 * with a paged search plus add, update and delete. Only the prototype paged search is
 * asynchronous; the other members are synchronous. Add and update calls take the acting user's id,
 * while deletes take only the record id.
 */
using System.Threading.Tasks;
using Peldatro.Shared.Application.Contracts.Dtos;

using Peldatro.Shared.Application.Contracts.Interfaces;
using Peldatro.Project.Application.Contracts.Dtos.Project.ElectroEquipment;
using Peldatro.Shared.Application.Contracts.ResultModels;
using System.Collections.Generic;

namespace Peldatro.Project.Application.Contracts.Services
{
    public interface IElectroEquipmentAppService: IAppService
    {
        Task<PageModelDto<ElevatorPrototypeDto>> ElevatorPrototypeGetPagedList(ElevatorPrototypeSearchDTO search);

        AppSrvResult UpdateElevatorPrototype(ElevatorPrototypeDto elevatorPrototype, long userId); 

        AppSrvResult<long> AddElevatorPrototype(ElevatorPrototypeDto elevatorPrototype, long userId) ;
        /// <summary>
        /// Batch counterpart of AddElevatorPrototype, returning a list of ids where the single add
        /// returns one.
        /// </summary>
        AppSrvResult<List<long>> AddElevatorPrototypes(ElevatorPrototypeListDto prototypes, long userId);

        AppSrvResult DeleteElevatorPrototype(long elevatorPrototypeId);

        PageModelDto<ElevatorInstanceDto> ElevatorInstanceGetPagedList(ElevatorInstanceSearchDto search);
        /// <summary>
        /// Uses the same search DTO and page model type as ElevatorInstanceGetPagedList.
        /// </summary>
        PageModelDto<ElevatorInstanceDto>  ElevatorInstanceGetAll(ElevatorInstanceSearchDto search);
        AppSrvResult  UpdateElevatorInstance(ElevatorInstanceDto elevatorInstance, long userId);
        AppSrvResult<long> AddElevatorInstance(ElevatorInstanceDto elevatorInstance, long userId);
        AppSrvResult DeleteElevatorInstance(long elevatorInstanceId);

    }
}
