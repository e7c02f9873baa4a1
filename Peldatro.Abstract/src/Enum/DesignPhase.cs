/*
 * Design phases in working order from 1 to 4, with All at 0 standing for any phase.
 */
using System;

namespace Peldatro.Abstract.Enum
{
    public enum DesignPhase
    {
        [Named("所有阶段")]
        All = 0,
        [Named("方案设计")]
        SchematicDesign = 1,
        [Named("初步设计")]
        DesignDevelopment = 2,
        [Named("施工图设计")]
        ConstructionDocuments = 3,
        [Named("施工")]
        Construction = 4
    }
}
