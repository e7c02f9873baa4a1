/*
 * Project kinds that may be created, with All at 0 and six kinds from 1 to 6, each labelled
 * through NamedAttribute for ToName.
 */
using System;

namespace Peldatro.Abstract.Enum
{
    /// <summary>
    /// 允许创建的项目类型
    /// </summary>
    public enum ProjectType
    {
        [Named("所有")]
        All = 0,
        [Named("住宅小区")]
        Residential = 1,
        [Named("学校")]
        School = 2,
        [Named("酒店")]
        Hotal = 3,
        [Named("办公")]
        Office = 4,
        [Named("医院")]
        Hospital = 5,
        [Named("综合")]
        Synthesis = 6
    }
}
