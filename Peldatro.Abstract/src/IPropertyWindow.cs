/*
 * Contract for an object shown in the property window: its identity, discipline, display name and
 * icon, plus flags for which copy and mirror actions to offer.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;

namespace Peldatro.Abstract
{
    public interface IPropertyWindow
    {
        PeldatroObjectType ObjectType { get; }
        Discipline Discipline { get; }
        long Id { get; }
        //供UI展示的Id
        string ShortId { get; }
        string DisplayName { get; }
        bool IsDisplayCopy { get; }
        bool IsDisplayCopyToFloor { get; }
        bool IsDisplayMirror { get; }
        /// <summary>
        /// IsDrawn is the only member here with a setter.
        /// </summary>
        bool IsDrawn { get; set; }
        byte[] Icon { get; }
    }
}
