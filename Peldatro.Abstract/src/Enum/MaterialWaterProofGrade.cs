/*
 * Waterproof grades Ⅰ to Ⅳ, stored as 1 to 4 and named directly by the identifiers.
 */
using System;

namespace Peldatro.Abstract.Enum
{
    /// <summary>
    /// 材质防水等级
    /// </summary>
    public enum MaterialWaterProofGrade
    {
        Ⅰ级 = 1,
        Ⅱ级 = 2,
        Ⅲ级 = 3,
        Ⅳ级 = 4
    }
}
