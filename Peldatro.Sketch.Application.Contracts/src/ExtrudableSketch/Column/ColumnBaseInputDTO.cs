/*
 * Defines the shared input and output shapes for column sketches and the concrete round column
 * input. On the input side, attributes drive the property window. Choosing a height option runs
 * SetDefaultHeight, which sets IsDefaultHeight and may pull a floor height from the server;
 * GetHeightAttribute then reports Height as read-only while that flag is set. The output side
 * extrudes downward by Height and tests region membership with the plane origin projected to Z =
 * 0. The round column buttons raise property-window events named after their methods and leave
 * placement to the event handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Peldatro.Common;
using Peldatro.Abstract;
using Peldatro.Geometry;
using Rhino.Geometry;
using System.Reflection;
using Peldatro.Project.Application.Contracts.Dtos;
using Peldatro.Abstract.Enum;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column
{
    /// <summary>
    /// 创建柱构件基类
    /// </summary>
    [Serializable]
    public abstract class ColumnBaseInputDTO : ExtrudableSketchBaseInputDTO
    {
        /// <summary>
        /// Fixed priority of 1 that every column type inherits unless it overrides it again.
        /// </summary>
        public override int Priority => 1;

        /// <summary>
        /// 位置
        /// </summary>
        public Plane Plane { get; set; }

        /// <summary>
        /// 横向偏心
        /// </summary>
        [FieldAttribute(Label = "横向偏心", AllowInput = true, SortNo = 1)]
        public virtual int XDeviation { get; set; }

        /// <summary>
        /// 纵向偏心
        /// </summary>
        [FieldAttribute(Label = "纵向偏心", AllowInput = true, SortNo = 1)]
        public virtual int YDeviation { get; set; }
        public override Discipline Discipline => Discipline.Structure;
        /// <summary>
        /// The label is empty, and ReadOnly is decided at runtime by GetHeightAttribute, which
        /// DynamicAttributeMethodName names.
        /// </summary>
        [FieldAttribute(Label = "", DefaultValue = "3000", SortNo = 1, PropertyWindowGroup = PropertyWindowGroup.Basic, GroupSortNo = 1, DynamicAttributeMethodName = nameof(GetHeightAttribute))]
        public override int Height
        {
            get; 
            set;
        }

        /// <summary>
        /// Height is looked up on the runtime type, so a subclass that redeclares Height gets its
        /// own attribute. ReadOnly is set on the returned attribute instance and reflects
        /// IsDefaultHeight at the moment of this call.
        /// </summary>
        public FieldAttribute GetHeightAttribute()
        {
            PropertyInfo item = this.GetType().GetProperties().First(x => x.Name == nameof(Height));
            var atr = item.GetCustomAttribute<FieldAttribute>();
            atr.ReadOnly = IsDefaultHeight;
            return atr;
        }
        public void SetDefaultHeight()
        {
            // Only the exact string "取层高" selects floor-height mode. Any other option, such as
            // "自定", clears IsDefaultHeight and leaves Height as it was.
            if (HeightOption.Equals("取层高"))
            {
                IsDefaultHeight = true;
                // All floors are fetched on each switch, and the one matching TypicalFloorId gives
                // the height; with no match, the current height is kept.
                var floors = PeldatroClientCommunication.HttpGet<List<TypicalFloorsDto>>("/proj/buildings/myfloors");      
                Height = floors.FirstOrDefault(x => x.Id == TypicalFloorId)?.Height ?? Height;
            }
            else
            {
                IsDefaultHeight = false;
            }
        }
        /// <summary>
        /// Starts true to match the default HeightOption, so a new column begins with Height locked
        /// until the custom option is picked.
        /// </summary>
        public override bool IsDefaultHeight {get;set; } = true;
        /// <summary>
        /// Changing this option runs SetDefaultHeight through OnChangedMethod, which keeps
        /// IsDefaultHeight and Height in step with the choice.
        /// </summary>
        [FieldCheckAttribute(Label = "高度",IsMultiCheck = false,GroupName ="几何参数",SortNo =2 ,Options =new string[] { "取层高","自定"},OnChangedMethod = nameof(SetDefaultHeight), GroupSortNo =1)]
        public string HeightOption { get; set; } = "取层高";
        /// <summary>
        /// A new column starts with a bottom height of -50 unless it is set afterwards.
        /// </summary>
        [FieldAttribute(Label = "离地高度", AllowInput = true, PropertyWindowGroup = PropertyWindowGroup.Basic, SortNo = 9, GroupSortNo = 1)]
        public override int BottomHeight
        {
            get;
            set;
        } = -50;


    }

    /// <summary>
    /// The extrusion runs from the base downward along -Z by Height, so Height 3000 gives the
    /// vector (0, 0, -3000).
    /// </summary>
    public abstract class ColumnBaseOutputDTO : ExtrudableSketchBaseOutputDTO
    {
        public override Rhino.Geometry.Vector3d ExtrusionVector => -Rhino.Geometry.Vector3d.ZAxis * this.Height;
        public Plane Plane { get; set; }
        public int XDeviation { get; set; }
        public int YDeviation { get; set; }
        /// <summary>
        /// Derived from IsDefaultHeight rather than stored, so it always agrees with that flag.
        /// </summary>
        public string HeightOption => IsDefaultHeight ? "取层高" : "自定";
        /// <summary>
        /// The region and the plane origin are both flattened to Z = 0 before testing, so only plan
        /// position matters; InOrOnRegion adds an OnPolyLine test to the same flattened check.
        /// </summary>
        public override bool InRegion(PolylineCurve region)
        {
            Polyline regionNoZ = SketchBaseOutputDto.GetNoZPolyline(region.ToPolyline());
            return regionNoZ.InPolyLine(SketchBaseOutputDto.GetNoZPoint(Plane.Origin));
        }
        public override bool InOrOnRegion(PolylineCurve region)
        {
            Polyline regionNoZ = SketchBaseOutputDto.GetNoZPolyline(region.ToPolyline());
            var point = SketchBaseOutputDto.GetNoZPoint(Plane.Origin);
            return regionNoZ.InPolyLine(point) || regionNoZ.OnPolyLine(point);
        }
    }

    /// <summary>
    /// 创建圆柱
    /// </summary>
    [Serializable]
    public class RoundColumnInputDTO : ColumnBaseInputDTO
    {
        public override PeldatroObjectType ObjectType => PeldatroObjectType.RoundColumn;
        public override string DisplayName { get { return "圆柱"; } }

        /// <summary>
        /// The property window offers a diameter from 200 to 3000, starting at 600.
        /// </summary>
        [FieldAttribute(Label = "直径", DefaultValue = "600", Min = "200", Max = "3000", GroupName = "几何参数")]
        public int Diameter { get; set; }

        public override byte[] Icon => Properties.Resources.RoundColumn;
        /// <summary>
        /// Each button property builds a new descriptor on every read. MethodName ties the button
        /// to one of the methods below, and SortNo orders the three buttons within the 操作 group.
        /// </summary>
        public PropertyWindowButton PropertyWindowButton1
        {
            get
            {
                return new PropertyWindowButton
                {
                    Label = "单点设柱",
                    MethodName = nameof(SetRoundColumnAtPoint),
                    GroupName = "操作",
                    GroupSortNo = 3,
                    SortNo = 1,
                    HorizontalOrVertical = false,
                    Icon = Properties.Resources.RoundColumnAtPoint
                };
            }
        }
        public PropertyWindowButton PropertyWindowButton2
        {
            get
            {
                return new PropertyWindowButton
                {
                    Label = "轴线设柱",
                    MethodName = nameof(SetRoundColumnAtGridLine),
                    GroupName = "操作",
                    GroupSortNo = 3,
                    SortNo = 2,
                    HorizontalOrVertical = false,
                    Icon = Properties.Resources.GridLineRoundColumn
                };
            }
        }
        public PropertyWindowButton PropertyWindowButton3
        {
            get
            {
                return new PropertyWindowButton
                {
                    Label = "轴网设柱",
                    MethodName = nameof(SetRoundColumnAtGrid),
                    GroupName = "操作",
                    GroupSortNo = 3,
                    SortNo = 3,
                    HorizontalOrVertical = false,
                    Icon = Properties.Resources.BatchRoundColumn
                };
            }
        }

        /// <summary>
        /// Raises a shape property-window event keyed by this method's name and passes the DTO
        /// itself, so handlers see the current diameter and offsets. The other two button methods
        /// follow the same pattern.
        /// </summary>
        public void SetRoundColumnAtPoint()
        {
            Peldatro.Abstract.Events.TriggerShapePropertyWindowEvent(nameof(SetRoundColumnAtPoint), this);
        }
        public void SetRoundColumnAtGridLine()
        {
            Peldatro.Abstract.Events.TriggerShapePropertyWindowEvent(nameof(SetRoundColumnAtGridLine), this);

        }
        public void SetRoundColumnAtGrid()
        {
            Peldatro.Abstract.Events.TriggerShapePropertyWindowEvent(nameof(SetRoundColumnAtGrid), this);

        }
    }
}
