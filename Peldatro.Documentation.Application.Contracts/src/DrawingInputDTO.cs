/*
 * Property-window input for a drawing. Type and Scale are computed on each read from the text
 * fields StringDrawingType and StringScale, which the window edits. The type options come from a
 * server call in GetDrawingTypes, which also stores the returned list in DrawingTypes for the Type
 * lookup. The camera button calls EditCamera by name, and EditCamera passes this object to the
 * camera editing event.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Documentation.Application.Contracts.Properties;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Shared.Application.Contracts.UserCenter;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using Peldatro.Common;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    [Serializable]
    public class DrawingInputDTO : IInputDto, IShapeInput, IPropertyWindow
    {
        public long Id { get; set; }
        public PeldatroObjectType ObjectType => PeldatroObjectType.Drawing;
        public bool IsAdd => true;
        /// <summary>
        /// Uses the same shortening as the camera input: Ids above 999 keep only their last four
        /// digits.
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
        public string DisplayName => "技术图";
        public bool IsDisplayCopy => false;
        public bool IsDisplayCopyToFloor => false;
        public bool IsDisplayMirror => true;
        public bool IsDrawn { get; set; }
        [FieldAttribute(Label = "名称", AllowInput = true)]
        public string Name { get; set; }
        [FieldAttribute(Label = "类型", AllowInput = true, ReadOnly = false, GetOptionsName = nameof(GetDrawingTypes))]
        public string StringDrawingType { get; set; }
        [FieldAttribute(Label = "所属图纸子集", AllowInput = false, ReadOnly = true)]
        public string SheetSubSetName { get; set; }
        /// <summary>
        /// Looks up StringDrawingType by Name in DrawingTypes and casts the matching option's Value
        /// to DrawingType. When DrawingTypes is null or no name matches, it falls back to
        /// Elevation, so GetDrawingTypes must run or DrawingTypes must be set before the lookup can
        /// succeed.
        /// </summary>
        public DrawingType Type
        {
            get
            {
                var drawingType = DrawingType.Elevation;
                // 类型的选项
                var drawingTypeEnumOptions = this.DrawingTypes?.FirstOrDefault(m => m.Name == StringDrawingType);
                if (drawingTypeEnumOptions != null)
                {
                    drawingType = (DrawingType)drawingTypeEnumOptions.Value;
                }
                return drawingType;
            }
        }
        public long SheetSubSetId { get; set; }
        public long SheetId { get; set; }
        public int NumberInSheet { get; set; }
        public Plane Plane { get; set; }
        public Discipline Discipline { get; set; }
        public List<EnumOptionsItemDto> DrawingTypes { get; set; }
        /// <summary>
        /// 比例名称
        /// </summary>
        [FieldAttribute(Label = "比例", AllowInput = true, ReadOnly = false, Options = new object[] { "1:5", "1:10", "1:20", "1:50", "1:100", "1:150", "1:200", "1:300", "1:500", "1:1000" }, PropertyWindowGroup = PropertyWindowGroup.Other)]
        public string StringScale { get; set; }
        /// <summary>
        /// Created per instance; the button reaches EditCamera through its bound method name and
        /// does not update the input.
        /// </summary>
        public FieldButton EditCameraButton { get; set; } = new FieldButton { ButtonLabel = "相机", ButtonName = "编辑", BindMethodName = nameof(EditCamera), PropertyWindowGroup = PropertyWindowGroup.Geometry, IsUpdateInput = false };
        public void EditCamera() => Abstract.Events.EditCamera(this);
        /// <summary>
        /// 比例值
        /// </summary>
        public int Scale
        {
            // Parses text of the form "1:N". "1:100" gives 100, while null, "1:", "2:50" or "1:x"
            // give 0.
            get
            {
                var scale = 0;
                if (!string.IsNullOrWhiteSpace(StringScale) && StringScale.Length > 2 && StringScale.StartsWith("1:") && int.TryParse(StringScale.Substring(2), out var compareScale))
                {
                    scale = compareScale;
                }
                return scale;
            }
        }
        public byte[] Icon => Resources.doc_icon;
        public bool IsSurface { get; } = false;
        public string[] GetDrawingTypes()
        {
            // Fetches the type options from the server and replaces DrawingTypes on every call, so
            // Type resolves against the latest list.
            DrawingTypes = PeldatroClientCommunication.HttpGet<List<EnumOptionsItemDto>>("/user/common/drawingtype/enumoptionsgetlist");

            return DrawingTypes.Select(x => x.Name).ToArray();
        }
    }
}
