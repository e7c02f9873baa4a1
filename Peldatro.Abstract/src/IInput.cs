/*
 * Input contract: a settable Id and a fixed object type.
 */
using Peldatro.Abstract.Enum;

namespace Peldatro.Abstract
{
    public interface IInput
    {
        long Id { get; set; }
        PeldatroObjectType ObjectType { get; }
    }
}
