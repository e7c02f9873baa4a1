/*
 * Output contract: a read-only Id and a read-only object type.
 */
using Peldatro.Abstract.Enum;

namespace Peldatro.Abstract
{
    public interface IOutput
    {
        long Id { get; }
        PeldatroObjectType ObjectType { get; }
    }
}
