/*
 * Output for one suite: formatted area texts and a feature string, shown as a leaf menu item and
 * copied row by row into suite statistics.
 */
using Peldatro.Abstract;
using Peldatro.Common;

namespace Peldatro.Zoning.Application.Contracts.DTOs
{
    public class SuiteOutputDTO : ZoneBaseOutput
    {
        public string StringFloorage { get; set; }
        public string StringIndoorArea { get; set; }
        public string StringBalconyArea { get; set; }
        public string StringUsableArea { get; set; }
        public string StringApportionArea { get; set; }
        public string StringApportionRatio { get; set; }
        /// <summary>
        /// SuiteInputDTO has no counterpart; UnitFloorZoneOutputDTO copies it into
        /// SuiteStatisticalDTO.Feature.
        /// </summary>
        public string Feature { get; set; }

        public override void AppendZoningMenuWithChildren(ZoningMenuDTO pMenu)
        {
            // Leaf item; the parent's Children must already exist.
            pMenu.Children.Add(new ZoningMenuDTO()
            {
                Id = this.Id,
                Name = this.Name,
                ZoneObject = this
            });
        }
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<SuiteOutputDTO, SuiteInputDTO>(this);
        }
    }
}
