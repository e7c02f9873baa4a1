/*
 * Base input for cladding surfaces shown in the property window. Subclasses supply only the object
 * type and display name. The base fixes the rest: no discipline, always an add, no copy,
 * copy-to-floor or mirror actions, and a surface flag of true. The facade, inner and outer
 * cladding outputs map into these subclasses through PeldatroAutoMapper.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Rhino.Geometry;
using System.Collections.Generic;
using Peldatro.Solid.Application.Contracts.Properties;

namespace Peldatro.Solid.Application.Contracts.Dtos.Cladding
{
    /// <summary>
    /// 外部面层输入类
    /// </summary>
    public abstract class CladdingBaseInputDTO : IShapeInput, IInput, IPropertyWindow, ISolid
    {
        public Discipline Discipline => Discipline.None;
        public bool IsAdd => true;
        public bool IsDrawn { get; set; }
        public long Id { get; set; }
        public bool IsDisplayCopy => false;
        public bool IsDisplayCopyToFloor => false;
        public bool IsDisplayMirror => false;
        /// <summary>
        /// Keeps only the last four digits of the Id for display; for example 1234567 gives "4567",
        /// while 42 stays "42".
        /// </summary>
        public string ShortId
        {
            get
            {
                var id = Id.ToString();
                if (id.Length > 4)
                {
                    return id.Substring(id.Length - 4);
                }
                return id;
            }
        }

        /// <summary>
        /// 物理楼层Id
        /// </summary>
        public long PhysicalFloorId { get; set; }
        public abstract PeldatroObjectType ObjectType { get; }
        public byte[] Icon => Resources.ab_icon;
        public long TypicalFloorId { get; set; }
        public abstract string DisplayName { get; }
        public List<Brep> Body { get; set; }

        public bool IsSurface => true;
    }
}
