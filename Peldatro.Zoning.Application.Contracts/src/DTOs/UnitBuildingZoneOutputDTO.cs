/*
 * Output for one building unit, holding its unit floors and formatted totals. It adds its own menu
 * item under the building's root and lets each unit floor hang its items under that. For
 * statistics it passes its Id and Name down so suite rows can name their unit, and it builds area
 * rows itself from each unit floor.
 */
using Peldatro.Abstract;
using Peldatro.Common;
using System.Collections.Generic;

namespace Peldatro.Zoning.Application.Contracts.DTOs
{
    public class UnitBuildingZoneOutputDTO : ZoneBaseOutput
    {
        public string StringFloorage { get; set; }
        public int NumberOfFloors { get; set; }
        public string StringApportionArea { get; set; }
        public string StringApportionRatio { get; set; }
        /// <summary>
        /// 楼栋单元列表
        /// </summary>
        public List<UnitFloorZoneOutputDTO> UnitFloors { get; set; }

        /// <summary>
        /// 添加子菜单项
        /// </summary>
        /// <param name="pMenu"></param>
        public override void AppendZoningMenuWithChildren(ZoningMenuDTO pMenu)
        {
            // Children is created here because each unit floor adds its item straight into it.
            ZoningMenuDTO menu = new ZoningMenuDTO()
            {
                Id = this.Id,
                Name = this.Name,
                ZoneObject = this,
                Children = new List<ZoningMenuDTO>()
            };
            // Needs pMenu.Children already set; BuildingZoneOutputDTO creates it before calling.
            pMenu.Children.Add(menu);
            UnitFloors?.ForEach(unitfloor => { unitfloor.AppendZoningMenuWithChildren(menu); });
        }

        /// <summary>
        /// 添加套内统计信息
        /// </summary>
        /// <param name="suiteStatisticals"></param>
        public void AppendSuiteStatistical(List<SuiteStatisticalDTO> suiteStatisticals)
        {
            if (suiteStatisticals != null)
            {
                // Passes this unit's Id and Name because the unit floor's method takes them as
                // arguments to fill UnitBuildingId and UnitName.
                UnitFloors?.ForEach(unitfloor => { unitfloor.AppendSuiteStatistical(suiteStatisticals, Id, Name); });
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
                UnitFloors?.ForEach(unitfloor =>
                {
                    // One row per unit floor, with UnitTypicalFloorId taken from the unit floor's
                    // Id; a null UnitFloors adds nothing.
                    areaStatisticals.Add(new AreaStatisticalDTO()
                    {
                        UnitBuildingId = Id,
                        UnitTypicalFloorId = unitfloor.Id,
                        UnitName = Name,
                        FloorName = unitfloor.Name,
                        ApportionArea = unitfloor.StringApportionArea,
                        BalconyArea = unitfloor.StringBalconyArea,
                        ExteriorWallSkin = unitfloor.StringExteriorWallSkin,
                        Floorage = unitfloor.StringFloorage,
                        OutlineArea = unitfloor.StringOutlineArea,
                        PublicArea = unitfloor.StringPublicArea
                    });
                });
            }
        }

        public override IShapeInput GetShapeInput()
        {
            return this.PeldatroMapTo<UnitBuildingZoneInputDTO>();
        }
    }
}
