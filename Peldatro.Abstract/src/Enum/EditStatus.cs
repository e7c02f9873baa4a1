/*
 * Edit operations; Add is 0 and so the default value.
 */
namespace Peldatro.Abstract.Enum
{
    /// <summary>
    /// 编辑操作
    /// </summary>
    public enum EditStatus
    {
        Add = 0,
        Edit = 1,
        Del = 2
    }
}
