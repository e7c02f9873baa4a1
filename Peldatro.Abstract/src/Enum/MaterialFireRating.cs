/*
 * Material fire grades A, B1 and B2, stored as 1 to 3.
 */
using System;

namespace Peldatro.Abstract.Enum
{
    /// <summary>
    /// 材料防火等级
    /// </summary>
    public enum MaterialFireRating
    {
        A = 1,
        B1 = 2,
        B2 = 3
    }
}
