/*
 * Output side of a shape: its segment list, discipline, drag and local-move flags, and a way back
 * to its input through GetShapeInput.
 */
using Peldatro.Abstract.Enum;
using Peldatro.Geometry;
using System.Collections.Generic;

namespace Peldatro.Abstract
{
    public interface IShapeOutput : IOutput
    {
        List<Segment> Segments { get; }
        Discipline Discipline { get; }
        bool CanDrag { get; }
        bool MoveInLocal { get; }
        //根据图元找到对应的属性输入
        IShapeInput GetShapeInput();
    }
}
