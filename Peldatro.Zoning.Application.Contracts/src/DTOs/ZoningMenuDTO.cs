using System.Collections.Generic;

namespace Peldatro.Zoning.Application.Contracts.DTOs
{
    /// <summary>
    /// 分户菜单项
    /// </summary>
    public class ZoningMenuDTO
    {
        /// <summary>
        /// 分户菜单项Id
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 分户菜单名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 分户对象实体
        /// </summary>
        public ZoneBaseOutput ZoneObject { get; set; }

        /// <summary>
        /// 子分户菜单
        /// </summary>
        public List<ZoningMenuDTO> Children { get; set; }
    }
}
