/*
 * Holds the editable state of a beam-like accessory member: its cross-section, its base curve and
 * its border curves. Picking a section type in the property window runs OnSectionTypeChange. That
 * method parses the chosen display name and replaces RodSection, either with a factory-built
 * section or with a polygon section fetched from the server. The fetched polygon sections are
 * cached in _polygonSectionDTOs, and both the option list and OnSectionNameChanged read that
 * cache. Height is not stored here but measured from the current section profile.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.Section;
using Newtonsoft.Json;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure
{
    /// <summary>
    /// 附属结构构件，梁附属构件【压顶、系梁、梯梁，梁式梯段】
    /// </summary>
    [Serializable]
    public abstract class AccessoryBeamBaseInputDTO : AccessoryStrucrureBaseInputDTO
    {
        /// <summary>
        /// Cache of the server's polygon sections. It starts empty and is replaced whole by each
        /// GetPolygonSectionDTOs call, never appended to.
        /// </summary>
        private PolygonSectionDTO[] _polygonSectionDTOs = new PolygonSectionDTO[0];

        /// <summary>
        /// 截面类型
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public SectionType Type { get; set; } = SectionType.SolidRectangle;

        [Field(Label = "高度", ReadOnly = true, GroupName = "基本")]
        public override int Height
        {
            // The height is measured, not stored: it is the profile's bounding-box extent along
            // its local Y axis, rounded to an integer. A profile spanning Y from -250 to 250 gives
            // 500.
            get
            {
                if (RodSection != null && RodSection.Profile != null)
                {
                    BoundingBox box = RodSection.Profile.GetBoundingBox(true);

                    // Math.Round uses banker's rounding here, so an extent of 499.5 gives 500 and
                    // an extent of 500.5 also gives 500.
                    return (int)Math.Round(box.Max.Y - box.Min.Y);
                }

                // Returns 0 when there is no section or no profile, not the stored _height value.
                return 0;
            }
            set
            {
                _height = value;
            }
        }

        /// <summary>
        /// 显示的截面边界线
        /// </summary>
        /// <value>
        /// The displayed sections.
        /// </value>
        public List<Curve> DisplayBorders { get; set; } = new List<Curve>();

        /// <summary>
        /// The height
        /// </summary>
        private int _height = -1;

        [Field(Label = "截面编号", ReadOnly = false, AllowInput = true, GroupName = "自定义多边形截面", GetOptionsName = nameof(GetOptions), Show = false, DynamicAttributeMethodName = nameof(GetSectionNameAttribute), OnChangedMethod = nameof(OnSectionNameChanged))]
        public string PolygonSectionName { get; set; }

        /// <summary>
        /// Refetches from the server on every call, so the option list shows the server's current
        /// section names rather than the cached ones.
        /// </summary>
        public string[] GetOptions()
        {
            GetPolygonSectionDTOs();
            return _polygonSectionDTOs.Select(x => x.Name).ToArray();
        }

        public virtual Curve BaseCurve { get; set; }

        public Curve LeftBorder { get; set; }

        public Curve RightBorder { get; set; }


        [PropertyWindow(GroupSortNo = 3, DynamicAttributeMethodName = "GetSectionAttribute")]
        public IRodSection RodSection { get; set; }

        [Field(Label = "截面类型", GroupName = "基本", GetOptionsName = nameof(GetSectionTypes), OnChangedMethod = nameof(OnSectionTypeChange))]
        public string SectionTypeStr { get; set; }

        /// <summary>
        /// Lists the display names of all SectionType values in enum order, and ParseSectionType
        /// matches against these same strings.
        /// </summary>
        public string[] GetSectionTypes()
        {
            List<string> sections = new List<string>();

            foreach (object sectionType in Enum.GetValues(typeof(SectionType)))
            {
                sections.Add(sectionType.ToName());
            }

            return sections.ToArray();
        }

        /// <summary>
        /// Maps SectionTypeStr back to an enum value by comparing display names. If two values
        /// share a name, the first in enum order wins.
        /// </summary>
        private bool ParseSectionType(out SectionType sectionType)
        {
            foreach (object type in Enum.GetValues(typeof(SectionType)))
            {
                if (type.ToName() == SectionTypeStr)
                {
                    sectionType = (SectionType)type;

                    return true;
                }
            }

            // On no match it reports false, and OnSectionTypeChange then leaves Type and
            // RodSection untouched.
            sectionType = SectionType.SolidRectangle;
            return false;
        }

        public void OnSectionTypeChange()
        {
            if (ParseSectionType(out var sectionType))
            {
                Type = sectionType;

                // Non-polygon types get a fresh section from the factory, so switching type
                // discards any edits to the previous section.
                if (Type != SectionType.Polygon)
                {
                    RodSection = SectionFactory.GetRodSection(sectionType);
                }
                else
                {
                    // Polygon types refresh the cache first, then take its first entry, or a new
                    // empty PolygonSectionDTO when the server returns none.
                    GetPolygonSectionDTOs();

                    if (_polygonSectionDTOs.Any())
                    {
                        RodSection = _polygonSectionDTOs.First();
                    }
                    else
                    {
                        RodSection = new PolygonSectionDTO();
                    }
                }
            }
        }

        private void GetPolygonSectionDTOs()
        {
            _polygonSectionDTOs = PeldatroClientCommunication.HttpGet<List<PolygonSectionDTO>>("/sketch/polygonsections").ToArray();
        }

        /// <summary>
        /// The group name combines the current type's display name with the suffix 截面, so the
        /// section group is relabeled whenever Type changes.
        /// </summary>
        public PropertyWindowAttribute GetSectionAttribute()
        {
            return new PropertyWindowAttribute()
            {
                GroupName = Type.ToName() + "截面",
                GroupSortNo = 3
            };
        }

        /// <summary>
        /// For a polygon section this returns the same settings as the static attribute, but
        /// visible and placed in the same group name as GetSectionAttribute. Any other type gets a
        /// hidden field.
        /// </summary>
        public FieldAttribute GetSectionNameAttribute()
        {
            FieldAttribute fieldAttribute = new FieldAttribute();

            if (Type != SectionType.Polygon)
            {
                fieldAttribute.Show = false;
            }
            else
            {
                fieldAttribute.GroupName = Type.ToName() + "截面";
                fieldAttribute.Show = true;
                fieldAttribute.Label = "截面编号";
                fieldAttribute.ReadOnly = false;
                fieldAttribute.AllowInput = true;
                fieldAttribute.GetOptionsName = nameof(GetOptions);
                fieldAttribute.OnChangedMethod = nameof(OnSectionNameChanged);
                fieldAttribute.DynamicAttributeMethodName = nameof(GetSectionNameAttribute);
            }

            return fieldAttribute;
        }

        /// <summary>
        /// Reads only the cache, so it returns an empty array until GetOptions or
        /// OnSectionTypeChange has fetched sections.
        /// </summary>
        public string[] GetSectionNameOptions()
        {
            return _polygonSectionDTOs.Select(x => x.Name).ToArray();
        }

        /// <summary>
        /// async void: the caller cannot await it, so a failed PUT is caught here.
        /// </summary>
        public async void OnSectionNameChanged()
        {
            // The name is looked up in the cache from the last fetch. A match replaces RodSection
            // with that cached section object.
            PolygonSectionDTO polygonSection = _polygonSectionDTOs.FirstOrDefault(x => x.Name == PolygonSectionName);

            if (polygonSection != null)
            {
                RodSection = polygonSection;
            }
            else
            {
                // An unknown name renames the current section in place and then sends it to the
                // server.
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
    }
}
