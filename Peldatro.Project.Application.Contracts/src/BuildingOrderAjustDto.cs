/*
 * Input to BuildingOrderAjust, naming a project and the list of its building Ids to reorder.
 */
using System.Collections.Generic;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    public class BuildingOrderAjustDto
    {
        /// <summary>
        /// 建筑所属工程Id 
        /// </summary>
        public long ProjectId { get; set; }

        /// <summary>
        /// 建筑集合
        /// </summary>
        public List<long> BuildingIds { get; set; }
    }
}
