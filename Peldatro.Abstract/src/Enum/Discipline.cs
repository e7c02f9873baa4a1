/*
 * Disciplines numbered 0 to 5, with All apart at 99; default(Discipline) is Architecture.
 */
using System;

namespace Peldatro.Abstract.Enum
{
    public enum Discipline
    {
        [Named("建筑")]
        Architecture = 0,
        [Named("结构")]
        Structure = 1,
        [Named("管道")]
        Plumbing = 2,
        [Named("所有专业")]
        All = 99,
        [Named("土建")]
        Civil = 3,
        [Named("无")]
        None = 4,
        [Named("机电")]
        Electromechanics = 5
    }
}
