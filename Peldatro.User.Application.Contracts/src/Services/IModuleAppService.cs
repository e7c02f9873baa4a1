/*
 * Module and category management: the module tree for a category id, a user's menu tree from a
 * category code and a set of module codes, and create, update and delete for both modules and
 * categories.
 */
using System.Collections.Generic;
using Peldatro.Shared.Application.Contracts.Attributes;
using Peldatro.Shared.Application.Contracts.Interfaces;
using Peldatro.Shared.Application.Contracts.ResultModels;
using Peldatro.User.Application.Contracts.Dtos;

namespace Peldatro.User.Application.Contracts.Services
{
    public interface IModuleAppService : IAppService
    {
        List<ModuleDto> ModuleTreeGet(long moduleCategoryId);

        List<MenuNodeDto> MyMenuTreeGet(string categoryCode, HashSet<string> moduleCodes);

        [OperateLog(LogName = "新增模块")]
        AppSrvResult<long> CreateModule(ModuleCreationDto input, long createBy);

        /// <summary>
        /// The module id is passed separately because ModuleUpdationDto adds no Id, whereas
        /// UpdateCategory reads the id from CategoryUpdationDto.
        /// </summary>
        [OperateLog(LogName = "修改模块")]
        AppSrvResult UpdateModule(long id, ModuleUpdationDto input, long modifyBy);

        [OperateLog(LogName = "删除模块")]
        AppSrvResult DeleteModule(long id);



        /// <summary>
        /// The category writes carry no OperateLog attribute, unlike the module writes above.
        /// </summary>
        AppSrvResult<long> CreateCategory(CategoryCreationDto input, long createBy);

        AppSrvResult UpdateCategory(CategoryUpdationDto input, long modifyBy);

        AppSrvResult DeleteCategory(long id);

        AppSrvResult<List<ModuleCategoryDto>> CategoryGetList();
    }
}
