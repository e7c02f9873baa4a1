/*
 * Strength grades C15 to C60 stored as (grade − 10) / 5, so C30 is 4 and C60 is 10.
 */
using System;

namespace Peldatro.Abstract.Enum
{
    public enum StrengthGrade
    {
        C15 = 1,
        C20 = 2,
        C25 = 3,
        C30 = 4,
        C35 = 5,
        C40 = 6,
        C45 = 7,
        C50 = 8,
        C55 = 9,
        C60 = 10
    }
}
