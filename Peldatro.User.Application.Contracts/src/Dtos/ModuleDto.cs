using System;
using System.Collections.Generic;
using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.User.Application.Contracts.Dtos
{
    /// <summary>
    /// Input shape for a module; PModuleId links it to its parent module, and ModuleCategoryId with
    /// CategoryCode tie it to a category.
    /// </summary>
    public class ModuleCreationDto : IInputDto
    {
        /// <summary>
        /// 模块名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 模块编码
        /// </summary>
        public string ModuleCode { get; set; }
        /// <summary>
        /// 父模块ID
        /// </summary>
        public long PModuleId { get; set; }
        /// <summary>
        /// 分类ID
        /// </summary>
        public long ModuleCategoryId { get; set; }
        /// <summary>
        /// 分类编码
        /// </summary>
        public string CategoryCode { get; set; }
        /// <summary>
        /// 组件
        /// </summary>
        public string Component { get; set; }
        /// <summary>
        /// 是否隐藏
        /// </summary>
        public bool Hidden { get; set; }
        /// <summary>
        /// 图标url
        /// </summary>
        public string IconUrl { get; set; }
        /// <summary>
        /// 是否菜单
        /// </summary>
        public bool IsMenu { get; set; }
        /// <summary>
        /// 是否OPEN
        /// </summary>
        public bool IsOpen { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public int Ordinal { get; set; }
        /// <summary>
        /// 启用状态
        /// </summary>
        public bool State { get; set; }
        /// <summary>
        /// 提示
        /// </summary>
        public string Tips { get; set; }
        /// <summary>
        /// URL
        /// </summary>
        public string Url { get; set; }
    }

    [Serializable]
    public class ModuleDto : OutputDto
    {
        /// <summary>
        /// 模块名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 模块编码
        /// </summary>
        public string ModuleCode { get; set; }

        /// <summary>
        /// 父模块ID
        /// </summary>
        public long PModuleId { get; set; }

        /// <summary>
        /// 分类ID
        /// </summary>
        public long ModuleCategoryId { get; set; }

        /// <summary>
        /// 分类编码
        /// </summary>
        public string CategoryCode { get; set; }

        /// <summary>
        /// 组件
        /// </summary>
        public string Component { get; set; }

        /// <summary>
        /// 是否隐藏
        /// </summary>
        public bool Hidden { get; set; }

        /// <summary>
        /// 图标url
        /// </summary>
        public string IconUrl { get; set; }

        /// <summary>
        /// 是否菜单
        /// </summary>
        public bool IsMenu { get; set; }

        /// <summary>
        /// 是否OPEN
        /// </summary>
        public bool IsOpen { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int Ordinal { get; set; }

        /// <summary>
        /// 启用状态
        /// </summary>
        public bool State { get; set; }

        /// <summary>
        /// 启用状态名称
        /// </summary>
        public string StateName => State ? "启用" : "停用";

        /// <summary>
        /// 提示
        /// </summary>
        public string Tips { get; set; }

        /// <summary>
        /// URL
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// 子项
        /// </summary>
        public List<ModuleDto> Children { get; private set; } = new List<ModuleDto>();
    }

    /// <summary>
    /// Updating takes the same fields as creation; the id is passed separately to UpdateModule.
    /// </summary>
    public class ModuleUpdationDto : ModuleCreationDto
    {

    }

    /// <summary>
    /// 菜单角色关系
    /// </summary>
    [Serializable]
    public class MenuRoleRelDto : IDto
    {
        /// <summary>
        /// 菜单序号
        /// </summary>
        public long? MenuId { get; set; }

        /// <summary>
        /// 角色序号
        /// </summary>
        public long? RoleId { get; set; }
    }
}
