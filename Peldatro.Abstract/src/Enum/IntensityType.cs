/*
 * Strength grades MU10 to MU30 stored as 1 to 5, so MU20 is 3.
 */
using System;

namespace Peldatro.Abstract.Enum
{
    public enum IntensityType
    {
        MU10 = 1,
        MU15 = 2,
        MU20 = 3,
        MU25 = 4,
        MU30 = 5
    }
}
