/*
 * Abstract base for rod cross-sections that implements IRodSection. Subclasses supply Type,
 * LeftWidth and RightWidth and override Name and Profile. The X and Y offsets and the rotation are
 * exposed through Field attributes. The YDeviation attribute is produced at runtime by
 * GetYDeviationAttribute, so ShowDeviation decides whether that field is visible. Plane defaults
 * to world XY.
 */
using Peldatro.Abstract;
using Rhino.Geometry;
using Peldatro.Abstract.Enum;
using System;
using System.Linq;
using System.Reflection;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Section
{
    [Serializable]
    public abstract class RodSectionBase : IRodSection
    {
        #region Type
        public abstract SectionType Type { get; }
        #endregion

        #region 布置参数

        [FieldAttribute(Label ="X轴偏移" ,ReadOnly =false ,AllowInput =true,SortNo =1, GroupName ="布置参数",  GroupSortNo = 10)]
        public int XDeviation {get; set; }

        [FieldAttribute(Label = "Y轴偏移", AllowInput = true, SortNo = 2, GroupName = "布置参数", GroupSortNo = 11, DynamicAttributeMethodName = nameof(GetYDeviationAttribute))]
        public int YDeviation { get; set; }

        [FieldAttribute(Label = "旋转角度", ReadOnly = false, GroupName = "布置参数", DefaultValue = 0, OnChangedMethod = "SetPlane", IsInputHistoryValue = true, SortNo = 3)]
        public virtual double RotationAngle { get; set; }

        public bool ShowDeviation { get; set; }
        /// <summary>
        /// Uses reflection to find YDeviation on the runtime type and read its FieldAttribute, then
        /// sets Show from ShowDeviation. The property is declared here, so First finds it for every
        /// subclass.
        /// </summary>
        public FieldAttribute GetYDeviationAttribute()
        {
            var property = this.GetType().GetProperties().First(x => x.Name == nameof(YDeviation));
            var _attribute = property.GetCustomAttribute<FieldAttribute>();
            _attribute.Show = ShowDeviation;
            return _attribute;
        }
        /// <summary>
        /// Extents to each side of the section. Both subclasses shown add XDeviation to the left
        /// width and subtract it from the right width.
        /// </summary>
        public abstract int LeftWidth { get; }
        public abstract int RightWidth { get; }
        #endregion

        #region 几何参数
       
        public virtual Plane Plane => Plane.WorldXY;
        #endregion

        #region 接口,供其他功能调用

 

        public virtual string Name { get; set; }

        public virtual Curve Profile { get; set; }

    
        #endregion

    }

}
