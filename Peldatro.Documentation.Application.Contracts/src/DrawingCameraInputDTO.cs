/*
 * Abstract base for camera input objects edited in the property window. It holds the fields shared
 * by all camera kinds, and its FieldAttribute markings give their labels, order and defaults.
 * Subclasses supply ObjectType, DisplayName and IsHorizontal.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Documentation.Application.Contracts.Properties;
using Peldatro.Shared.Application.Contracts.Dtos;
using Rhino.Geometry;
using System;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    /// <summary>
    /// 相机基类
    /// </summary>
    [Serializable]
    public abstract class DrawingCameraInputDTO : IInputDto, IShapeInput, IPropertyWindow
    {
        public long Id { get; set; }
        /// <summary>
        /// Virtual and get-only; unless a subclass overrides it, it returns the enum's default
        /// value.
        /// </summary>
        public virtual PeldatroObjectType ObjectType { get; }
        public bool IsAdd => true;
        /// <summary>
        /// Shortens Ids above 999 to their last four digits, so 1234567 gives "4567" while 42 stays
        /// "42".
        /// </summary>
        public string ShortId
        {
            get
            {
                var str = Id.ToString();
                if (Id > 999)
                    return str.Substring(str.Length - 4);
                else
                    return str;
            }
        }
        public abstract string DisplayName { get; }
        public bool IsDisplayCopy => true;
        public bool IsDisplayCopyToFloor => false;
        public bool IsDisplayMirror => false;
        public bool IsDrawn { get; set; }
        public long DrawingId { get; set; }
        public long BuildingId { get; set; }
        public Discipline Discipline { get; set; }
        [FieldAttribute(Label = "是否固定尺寸", AllowInput = true, SortNo = 11, ReadOnly = false, DefaultValue = "true")]
        public bool IsFixedSize { get; set; }
        [FieldAttribute(Label = "旋转角度", AllowInput = true, SortNo = 10, ReadOnly = false, DefaultValue = "0")]
        public double Angle { get; set; }
        [FieldAttribute(Label = "视野宽度", AllowInput = true, SortNo = 1, ReadOnly = false, DefaultValue = "30000")]
        public int Width { get; set; }
        /// <summary>
        /// Read-only in the window: the getter formats Boundary's center, and the empty setter
        /// discards any value assigned to it.
        /// </summary>
        [FieldAttribute(Label = "视野中心", AllowInput = true, SortNo = 0, ReadOnly = true, DefaultValue = "0,0,0")]
        public string Center { get { return Boundary.Center.ToString(); } set { } }
        public Rectangle3d Boundary { get; set; }
        public Curve UpwardSign { get; set; }
        public Curve ForwardSign { get; set; }
        /// <summary>
        /// Virtual and get-only; it is false unless a subclass overrides it.
        /// </summary>
        public virtual bool IsHorizontal { get; }
        /// <summary>
        /// Starts at 1500 on every new instance.
        /// </summary>
        public int DirectionSignLength { get; set; } = 1500;
        public int Elevation { set; get; }
        public byte[] Icon => Resources.doc_icon;
        public bool IsSurface { get; } = false;
    }
}
