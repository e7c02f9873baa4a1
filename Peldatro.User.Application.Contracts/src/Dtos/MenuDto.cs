using System;
using System.Collections.Generic;
using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.User.Application.Contracts.Dtos
{
    [Serializable]
    public class MenuMetaDto : IDto
    {
        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 图标
        /// </summary>
        public string Icon { get; set; }
    }

    /// <summary>
    /// A menu node is recursive: each node holds its children, so a whole menu is one list of root
    /// nodes.
    /// </summary>
    [Serializable]
    public class MenuNodeDto : OutputDto
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 是否菜单
        /// </summary>
        public bool IsMenu { get; set; }

        /// <summary>
        /// 是否菜单名称
        /// </summary>
        public string IsMenuName => IsMenu ? "是" : "否";

        /// <summary>
        /// 路径
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// 图标链接
        /// </summary>
        public string IconUrl { get; set; }

        /// <summary>
        /// 模块编码
        /// </summary>
        public string ModuleCode { get; set; }

        /// <summary>
        /// 组件
        /// </summary>
        public string Component { get; set; }

        /// <summary>
        /// 子节点
        /// </summary>
        public List<MenuNodeDto> Children { get; private set; } = new List<MenuNodeDto>();
    }

    /// <summary>
    /// Pairs the tree with the ids already checked in it, so a client can render a selectable tree
    /// with prior choices ticked.
    /// </summary>
    [Serializable]
    public class MenuTreeDto : IDto
    {
        /// <summary>
        /// 节点数据
        /// </summary>
        public IEnumerable<Node<long>> TreeData { get; set; }

        /// <summary>
        /// 已选择节点
        /// </summary>
        public IEnumerable<long> CheckedIds { get; set; }
    }
}
