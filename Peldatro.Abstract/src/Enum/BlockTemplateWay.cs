/*
 * Import sources for block template configuration: a 3dm file or Excel; the value 0 has no member.
 */
using System;

namespace Peldatro.Abstract.Enum
{
    /// <summary>
    /// 四化配置方式
    /// </summary>
    public enum BlockTemplateWay
    {
        [Named("3dm文件导入方式")]
        File3dm = 1,
        [Named("Excel文件导入方式")]
        Excel = 2,
    }
}
