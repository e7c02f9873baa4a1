/*
 * Input side of a shape; it adds to IInput a discipline, a new-item flag, a settable drawn flag
 * and a display name.
 */
using Peldatro.Abstract.Enum;

namespace Peldatro.Abstract
{
    public interface IShapeInput : IInput
    {
        Discipline Discipline { get; }
        //是否为新增
        bool IsAdd { get; }
        //用于鼠标新增图元添加
        bool IsDrawn { get; set; }
        //用于界面展示
        string DisplayName { get; }
    }
}
