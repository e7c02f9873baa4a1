/*
 * Carries one building's Id together with its detailed material and labour values as name-to-value
 * strings, as returned by BuildingDetailInfoGetAsync.
 */
using System.Collections.Generic;

namespace Peldatro.Project.Application.Contracts.Dtos.Building
{
    public class BuildingDetailInfoDTO
    {
        /// <summary>
        /// 楼栋id
        /// </summary>
        public long BuildingId { get; set; }

        /// <summary>
        /// 楼栋的详细工料信息
        /// </summary>
        public Dictionary<string, string> Datas { get; set; }

    }
}
