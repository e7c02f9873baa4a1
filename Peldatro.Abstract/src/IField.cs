/*
 * Grouping contract shared by field attributes and buttons: a group name and a group sort number.
 */
using Peldatro.Abstract.Enum;

namespace Peldatro.Abstract
{
    public interface IField
    {
        string GroupName { get; }
        int GroupSortNo { get;}
    }
}
