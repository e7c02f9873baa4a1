/*
 * Output for one unit floor: the names of its building, typical floor and unit, six area texts,
 * and its suites and public areas. It adds its own menu item under the unit's item and leaf items
 * for each public area and suite. AppendSuiteStatistical turns each suite into a flat row tagged
 * with this floor and the unit passed in.
 */
using Peldatro.Abstract;
using Peldatro.Common;
using System.Collections.Generic;

namespace Peldatro.Zoning.Application.Contracts.DTOs
{
    public class UnitFloorZoneOutputDTO : ZoneBaseOutput
    {
        public string BuildingName { get; set; }

        public string TypicalFloorName { get; set; }

        public string UnitBuildingName { get; set; }

        public string StringExteriorWallSkin { get; set; }
        public string StringPublicArea { get; set; }
        public string StringApportionArea { get; set; }
        public string StringOutlineArea { get; set; }
        public string StringBalconyArea { get; set; }
        public string StringFloorage { get; set; }

        public List<SuiteOutputDTO> Suites { get; set; }

        public List<PublicOutputDTO> Publics { get; set; }

        public override void AppendZoningMenuWithChildren(ZoningMenuDTO pMenu)
        {
            // Children is created here because the public areas and suites add their items
            // straight into it.
            ZoningMenuDTO menu = new ZoningMenuDTO()
            {
                Id = this.Id,
                Name = this.Name,
                ZoneObject = this,
                Children = new List<ZoningMenuDTO>()
            };
            pMenu.Children.Add(menu);
            // Public areas are added before suites, so they come first among this floor's
            // children.
            Publics?.ForEach(pub => { pub.AppendZoningMenuWithChildren(menu); });
            Suites?.ForEach(suite => { suite.AppendZoningMenuWithChildren(menu); });
        }

        /// <summary>
        /// 添加套内统计信息
        /// </summary>
        /// <param name="suiteStatisticals"></param>
        public void AppendSuiteStatistical(List<SuiteStatisticalDTO> suiteStatisticals, long unitBuildingId, string unitName)
        {
            if (suiteStatisticals != null)
            {
                Suites?.ForEach(suite =>
                {
                    // Each suite gives one row; UnitTypicalFloorId and FloorName come from this
                    // floor, the unit fields from the arguments, the rest from the suite's texts.
                    // StringIndoorArea has no column and is left out.
                    suiteStatisticals.Add(new SuiteStatisticalDTO()
                    {
                        UnitBuildingId = unitBuildingId,
                        UnitTypicalFloorId = Id,
                        UnitName = unitName,
                        FloorName = Name,
                        SuiteName = suite.Name,
                        Feature = suite.Feature,
                        ApportionArea = suite.StringApportionArea,
                        ApportionRatio = suite.StringApportionRatio,
                        BalconyArea = suite.StringBalconyArea,
                        Floorage = suite.StringFloorage,
                        UsableArea = suite.StringUsableArea

                    });
                });
            }
        }

        public override IShapeInput GetShapeInput()
        {
            return this.PeldatroMapTo<UnitFloorZoneInputDTO>();
        }
    }
}
