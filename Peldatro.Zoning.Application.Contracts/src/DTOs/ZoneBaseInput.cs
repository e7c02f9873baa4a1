/*
 * Base of the zoning property-window inputs: it holds the Id and a read-only symbol and fixes the
 * flags every zone input shares, civil discipline and the zoning icon among them; subclasses must
 * supply the object type and display name.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Zoning.Application.Contracts.DTOs
{
    public abstract class ZoneBaseInput : IInputDto, IShapeInput, IPropertyWindow
    {
        public long Id { get; set; }

        [Field(DefaultValue = "", GroupName = "基本", GroupSortNo = 1, Label = "代号", SortNo = 15, AllowInput = false, ReadOnly = true)]
        public string Symbol { get; set; }

        public bool IsAdd => true;

        public string ShortId
        {
            get
            {
                // Keeps the last four digits: Id 1234567 gives "4567", Id 42 stays "42".
                string strId = Id.ToString();
                if (strId.Length > 4)
                {
                    return strId.Substring(strId.Length - 4);
                }
                else
                {
                    return strId.ToString();
                }

            }
        }


        /// <summary>
        /// Virtual and false; the shown subclasses also override it with false.
        /// </summary>
        public virtual bool IsDisplayCopy { get; } = false;

        public bool IsDisplayCopyToFloor { get; } = false;

        public bool IsDisplayMirror { get; } = true;

        public abstract PeldatroObjectType ObjectType { get; }


        public bool IsDrawn { get; set; }

        public Discipline Discipline => Discipline.Civil;

        public abstract string DisplayName { get; }

        public byte[] Icon { get { return Resources.zoning_icon; } }
    }
}
