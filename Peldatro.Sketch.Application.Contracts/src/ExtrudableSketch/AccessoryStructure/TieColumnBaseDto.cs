/*
 * Base input and output DTOs for tie columns whose footprint comes from a rod cross-section. The
 * input DTO rebuilds Contour from RodSection on every read: the profile is rotated, moved from the
 * section plane onto the column Plane and offset by the section's deviations; without a section it
 * falls back to a stored curve. Changing the section type swaps RodSection for a factory-made
 * section or, for polygons, a section fetched from the server, and the polygon name field is shown
 * only in that case. The height option either takes the typical floor's height from the server or
 * lets the user enter one. The output DTO extrudes downward by Height.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Project.Application.Contracts.Dtos;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.Section;
using Newtonsoft.Json;
using Rhino.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure
{
    /// <summary>
    /// 拉结柱
    /// </summary>
    [Serializable]
    public abstract class TieColumnBaseInputDTO : AccessoryStrucrureBaseInputDTO
    {
        /// <summary>
        /// Used only while RodSection is null; a value set while a section exists is stored, but
        /// reads still return the section-derived curve.
        /// </summary>
        private Curve contour;
        public override Curve Contour
        {
            get
            {
                if (RodSection != null)
                {
                    // Works on a duplicate so the section's own profile is never moved. The
                    // rotation happens in section space, before the plane-to-plane transform, and
                    // the deviations then act along the column plane's axes. Example: XDeviation
                    // 100 with Plane.XAxis (1,0,0) shifts the curve 100 units along world X.
                    var _duplicate = RodSection.Profile.DuplicateCurve();
                    _duplicate.Rotate(RodSection.RotationAngle, RodSection.Plane.ZAxis, RodSection.Plane.Origin);
                    _duplicate.Transform(Transform.PlaneToPlane(RodSection.Plane, Plane));
                    _duplicate.Translate(Plane.XAxis * RodSection.XDeviation);
                    _duplicate.Translate(Plane.YAxis * RodSection.YDeviation);
                    return _duplicate;
                }
                else
                {
                    return contour;
                }
            }
            set
            {
                contour = value;
            }
        }

        /// <summary>
        /// 截面信息
        /// </summary>
        [PropertyWindow(GroupSortNo = 3, DynamicAttributeMethodName = "GetSectionAttribute")]
        public IRodSection RodSection { get; set; }

        /// <summary>
        /// Fetches all polygon sections from the server on each call and returns their names; the
        /// fetched array also becomes the cache read by OnSectionNameChanged and
        /// GetSectionNameOptions.
        /// </summary>
        public string[] GetOptions()
        {
            GetPolygonSectionDTOs();
            return _polygonSectionDTOs.Select(x => x.Name).ToArray();
        }

        /// <summary>
        /// Display names of every SectionType value in enum order; ParseSectionType matches
        /// SectionTypeStr against these same names.
        /// </summary>
        public string[] GetSectionTypes()
        {
            var types = new List<string>();
            foreach (var type in Enum.GetValues(typeof(SectionType)))
            {
                types.Add(((SectionType)type).ToName());
            }

            return types.ToArray();
        }

        /// <summary>
        /// Finds the enum value whose display name equals SectionTypeStr exactly. With no match it
        /// returns false and outputs TShape, which OnSectionTypeChange then does not use.
        /// </summary>
        private bool ParseSectionType(out SectionType sectionType)
        {
            foreach (var type in Enum.GetValues(typeof(SectionType)))
            {
                if (((SectionType)type).ToName() == SectionTypeStr)
                {
                    sectionType = (SectionType)type;
                    return true;
                }
            }

            sectionType = SectionType.TShape;
            return false;
        }

        /// <summary>
        /// 截面类型
        /// </summary>
        [Field(Label = "截面类型", GroupName = "基本", GetOptionsName = "GetSectionTypes", OnChangedMethod = "OnSectionTypeChange")]
        public string SectionTypeStr { get; set; }
        /// <summary>
        /// Updated from SectionTypeStr in OnSectionTypeChange; it drives the section group name and
        /// whether the polygon name field is shown.
        /// </summary>
        public SectionType Type { get; set; } = SectionType.TShape;

        /// <summary>
        /// 选择的自定义多边形截面编号
        /// </summary>
        [Field(Label = "截面编号", ReadOnly = false, AllowInput = true, GroupName = "自定义多边形截面", GetOptionsName = "GetOptions", Show = false, DynamicAttributeMethodName = "GetSectionNameAttribute", OnChangedMethod = "OnSectionNameChanged")]
        public string PolygonSectionName { get; set; }

        /// <summary>
        /// Unparseable text leaves Type and RodSection untouched. For Polygon the first section
        /// from the server is used, or a new PolygonSectionDTO when the server returns none; other
        /// types come from SectionFactory. Each new section gets ShowDeviation set to true.
        /// </summary>
        public void OnSectionTypeChange()
        {
            if (ParseSectionType(out var sectionType))
            {
                Type = sectionType;

                if (Type == SectionType.Polygon)
                {
                    GetPolygonSectionDTOs();
                    if (_polygonSectionDTOs.Any())
                    {
                        RodSection = _polygonSectionDTOs.First();
                        RodSection.ShowDeviation = true;
                    }
                    else
                    {
                        RodSection = new PolygonSectionDTO();
                        RodSection.ShowDeviation = true;
                    }
                }
                else
                {
                    RodSection = SectionFactory.GetRodSection(sectionType);
                    RodSection.ShowDeviation = true;
                }
            }
        }

        /// <summary>
        /// Cache of server polygon sections, empty until GetOptions or a switch to Polygon fills
        /// it.
        /// </summary>
        private PolygonSectionDTO[] _polygonSectionDTOs = new PolygonSectionDTO[0];

        private void GetPolygonSectionDTOs()
        {
            _polygonSectionDTOs = PeldatroClientCommunication.HttpGet<List<PolygonSectionDTO>>("/sketch/polygonsections").ToArray();
        }

        /// <summary>
        /// Dynamic attribute for RodSection: keeps group sort 3 and names the group after the
        /// current Type's display name followed by 截面.
        /// </summary>
        public PropertyWindowAttribute GetSectionAttribute()
        {
            var propertyWindow = new PropertyWindowAttribute();
            propertyWindow.GroupSortNo = 3;
            propertyWindow.GroupName = Type.ToName() + "截面";
            return propertyWindow;
        }

        /// <summary>
        /// Hidden from the field list; Contour reads the offsets from RodSection, not from these
        /// properties.
        /// </summary>
        [Field(Show = false)]
        public virtual int XDeviation { get; set; }

        [Field(Show = false)]
        public virtual int YDeviation { get; set; }


        /// <summary>
        /// Shows the section-name field only for Polygon; in that case the returned attribute
        /// repeats the label, options source and change handler of the static one.
        /// </summary>
        public FieldAttribute GetSectionNameAttribute()
        {
            var f = new FieldAttribute();
            if (Type == SectionType.Polygon)
            {
                f.GroupName = Type.ToName() + "截面";
                f.Show = true;
                f.Label = "截面编号";
                f.ReadOnly = false;
                f.AllowInput = true;
                f.GetOptionsName = "GetOptions";
                f.OnChangedMethod = "OnSectionNameChanged";
                f.DynamicAttributeMethodName = nameof(GetSectionNameAttribute);
            }
            else
            {
                f.Show = false;
            }
            return f;
        }
        /// <summary>
        /// Reads the cache only; unlike GetOptions it makes no request, so it is empty until the
        /// cache has been filled.
        /// </summary>
        public string[] GetSectionNameOptions()
        {
            return _polygonSectionDTOs.Select(x => x.Name).ToArray();
        }

        /// <summary>
        /// A name found in the cached list selects that stored section. An unknown name renames the
        /// current RodSection and sends it to the server. async void: a failed put is caught here.
        /// </summary>
        public async void OnSectionNameChanged()
        {
            var polygonSection = _polygonSectionDTOs.FirstOrDefault(x => x.Name == PolygonSectionName);
            if (polygonSection != null)
            {
                RodSection = polygonSection;
            }
            else
            {
                // Renames in place, so if RodSection came from the cache, that cached entry
                // carries the new name too.
                RodSection.Name = PolygonSectionName;
                try
                {
                    await PeldatroClientCommunication.HttpPutAsync("/sketch/polygonsection", RodSection);
                }
                catch (Exception)
                {
                    // The section keeps its new name locally when the server call does not succeed.
                }
            }
        }


        public override int Priority => 1;

        /// <summary>
        /// Target plane for Contour; the profile is mapped onto it from RodSection.Plane.
        /// </summary>
        public Plane Plane { get;  set; }

        /// <summary>
        /// 持久化属性 是否默认高度
        /// </summary>
        public override bool IsDefaultHeight { get; set; } = true;


        /// <summary>
        /// 逻辑上的title
        /// </summary>
        [FieldCheck(Label = "高度", IsMultiCheck = false, GroupName = "几何参数", SortNo = 2, Options = new[] { "取层高", "自定" }, OnChangedMethod = "SetDefaultHeight", GroupSortNo = 1)]
        public string HeightOption { get; set; } = "取层高";

        /// <summary>
        /// Height is read-only while IsDefaultHeight is true, so a height taken from the floor
        /// cannot be typed over.
        /// </summary>
        public FieldAttribute GetHeightAttribute()
        {
            var descr = GetType().GetProperties().First(x => x.Name == "Height");
            var hAtt = descr.GetCustomAttribute<FieldAttribute>();
            hAtt.ReadOnly = IsDefaultHeight;
            return hAtt;
        }

        [Field(Label = "", DefaultValue = "3000", SortNo = 1, PropertyWindowGroup = PropertyWindowGroup.Basic, GroupSortNo = 1, DynamicAttributeMethodName = "GetHeightAttribute")]
        public override int Height { get; set; }

        /// <summary>
        /// Fetches the floors on every switch to "取层高"; if no floor matches TypicalFloorId, the
        /// current height is kept.
        /// </summary>
        public void SetDefaultHeight()
        {
            // Only an exact "取层高" loads the floor height; any other option, including "自定", turns
            // default height off and keeps the current value.
            if (HeightOption.Equals("取层高"))
            {
                IsDefaultHeight = true;
                var datas = PeldatroClientCommunication.HttpGet<List<TypicalFloorsDto>>("/proj/buildings/myfloors");
                // Example: TypicalFloorId 5 with floor 5 at 3300 sets Height to 3300; when no
                // floor 5 exists, Height stays as it was.
                Height = datas.FirstOrDefault(x => x.Id == TypicalFloorId)?.Height ?? Height;
            }
            else
            {
                IsDefaultHeight = false;
            }
        }

        [Field(Label = "离地高度", AllowInput = true, PropertyWindowGroup = PropertyWindowGroup.Basic,SortNo = 9, GroupSortNo = 1)]
        public override int BottomHeight { get; set; } = -50;
    }


    /// <summary>
    /// 拉结柱输出DTO基类
    /// </summary>
    [Serializable]
    public abstract class TieColumnBaseOutputDTO : AccessoryStructureBaseOutputDTO
    {
        public int XDeviation { get; set; }
        public int YDeviation { get; set; }
        public Plane Plane { get; set; }

        /// <summary>
        /// Points down world Z with length Height: Height 3000 gives (0,0,-3000).
        /// </summary>
        public override Vector3d ExtrusionVector => -Vector3d.ZAxis * Height;

        public IRodSection RodSection { get; set; }
        public string SectionTypeStr { get; set; }

        public string PolygonSectionName { get; set; }

        /// <summary>
        /// Maps IsDefaultHeight true to "取层高" and false to "自定", the same two options the input
        /// field offers.
        /// </summary>
        public string HeightOption => IsDefaultHeight ? "取层高" : "自定";
    }
}
