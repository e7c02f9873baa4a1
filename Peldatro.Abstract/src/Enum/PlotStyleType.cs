/*
 * Colour list categories with All at 0; values 1 to 4 cover sketch, solid, zoning and
 * documentation.
 */
using System;

namespace Peldatro.Abstract.Enum
{
    /// <summary>
    /// 颜色列表类型
    /// </summary>
    public enum PlotStyleType
    {
        [Named("所有")]
        All = 0,
        [Named("草图")]
        Sketch = 1,
        [Named("实体")]
        Solid = 2,
        [Named("空间分区")]
        Zoning = 3,
        [Named("出图")]
        Documentation = 4
    }
}
