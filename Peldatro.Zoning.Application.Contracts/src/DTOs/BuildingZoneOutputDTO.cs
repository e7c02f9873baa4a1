/*
 * Holds a building's zoning result and turns it into a menu tree and flat statistics lists. The
 * building fills the root menu item, each unit building adds its own item under it, and each unit
 * floor adds items for its public areas and suites. The two statistics methods pass the caller's
 * list down through UnitBuildings; Floors is not walked by any method here.
 */
using Peldatro.Abstract;
using Peldatro.Common;
using System.Collections.Generic;

namespace Peldatro.Zoning.Application.Contracts.DTOs
{
    public class BuildingZoneOutputDTO : ZoneBaseOutput
    {
        [Field(DefaultValue = "", Label = "建筑面积", AllowInput = false, ReadOnly = true)]
        public string StringFloorage { get; set; }
        [Field(DefaultValue = "0", Label = "户型套数", AllowInput = false, ReadOnly = true)]
        public int SuitesCount { get; set; }
        /// <summary>
        /// 楼栋单元列表
        /// </summary>
        public List<UnitBuildingZoneOutputDTO> UnitBuildings { get; set; }

        /// <summary>
        /// 楼层列表
        /// </summary>
        public List<FloorZoneOutputDTO> Floors { get; set; }

        /// <summary>
        /// 添加子菜单项
        /// </summary>
        /// <param name="pMenu"></param>
        public override void AppendZoningMenuWithChildren(ZoningMenuDTO pMenu)
        {
            // Fills the caller's menu item itself as the root instead of adding a child to it, so
            // ZoningMenuGet can pass a fresh empty item.
            pMenu.Id = this.Id;
            pMenu.Name = this.Name;
            pMenu.ZoneObject = this;
            // Children must exist before the unit buildings run, because each one adds its item
            // into this list; any earlier children are replaced.
            pMenu.Children = new List<ZoningMenuDTO>();
            UnitBuildings?.ForEach(unitBuilding => { unitBuilding.AppendZoningMenuWithChildren(pMenu); });
        }

        /// <summary>
        /// 获取分户菜单DTO 
        /// </summary>
        /// <returns></returns>
        public ZoningMenuDTO ZoningMenuGet()
        {
            ZoningMenuDTO menu = new ZoningMenuDTO()
            {
            };
            AppendZoningMenuWithChildren(menu);
            return menu;
        }

        /// <summary>
        /// 添加套内统计信息
        /// </summary>
        /// <param name="suiteStatisticals"></param>
        public void AppendSuiteStatistical(List<SuiteStatisticalDTO> suiteStatisticals)
        {
            // A null list is ignored; rows are appended to the caller's list, so calling twice on
            // the same list adds every row twice.
            if (suiteStatisticals != null)
            {
                UnitBuildings?.ForEach(unitbuilding => { unitbuilding.AppendSuiteStatistical(suiteStatisticals); });
            }
        }

        /// <summary>
        /// 添加经济指标统计信息
        /// </summary>
        /// <param name="areaStatisticals"></param>
        public void AppendAreaStatistical(List<AreaStatisticalDTO> areaStatisticals)
        {
            if (areaStatisticals != null)
            {
                UnitBuildings?.ForEach(unitbuilding => { unitbuilding.AppendAreaStatistical(areaStatisticals); });
            }
        }

        public override IShapeInput GetShapeInput()
        {
            return this.PeldatroMapTo<BuildingZoneInputDTO>();
        }
    }
}
