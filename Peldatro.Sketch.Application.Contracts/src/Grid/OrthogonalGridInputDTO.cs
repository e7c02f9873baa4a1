using System;
using System.Collections.Generic;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Grid
{
    /// <summary>
    /// The property-panel form of an orthogonal grid: its spacings as (spacing, count) groups, one
    /// list a direction, and how far the axes run past the outermost ones.
    /// </summary>
    [Serializable]
    public class OrthogonalGridInputDTO : GridBaseInputDto
    {
        public override PeldatroObjectType ObjectType => PeldatroObjectType.OrthogonalGrid;

        public override string DisplayName => "正交轴网";

        public override Discipline Discipline => Discipline.Architecture;

        /// <summary>
        /// Whether the panel shows the horizontal tab (otherwise the vertical one).
        /// </summary>
        public bool IsShowHorizontalTab { get; set; }

        public bool IsHorizontal { get; set; }

        public bool IsVertical { get; set; }

        /// <summary>
        /// The panel's list of horizontal spacings; a new grid has one view of the default spacing.
        /// </summary>
        [Field(Label = "横向轴网", AllowInput = true, GroupName = "轴网", SortNo = 1, GroupSortNo = 3)]
        public List<OrthogonalGridView> HorizontalGridViews { get; set; } = new List<OrthogonalGridView> { new OrthogonalGridView() };

        [Field(Label = "竖向轴网", AllowInput = true, GroupName = "轴网", SortNo = 2, GroupSortNo = 3)]
        public List<OrthogonalGridView> VerticalGridViews { get; set; } = new List<OrthogonalGridView> { new OrthogonalGridView() };

        /// <summary>
        /// The panel's horizontal list as (spacing, count) groups: read from it, and written to it
        /// as a new list, so a change to the returned list must be set back.
        /// </summary>
        public List<(int Value, int PointCount)> HorizontalSpacingGroups
        {
            get => ToGroups(HorizontalGridViews);
            set => HorizontalGridViews = ToViews(value);
        }

        public List<(int Value, int PointCount)> VerticalSpacingGroups
        {
            get => ToGroups(VerticalGridViews);
            set => VerticalGridViews = ToViews(value);
        }

        private static List<(int Value, int PointCount)> ToGroups(List<OrthogonalGridView> views) =>
            views?.Select(v => (v.Spacing, v.Count)).ToList();

        private static List<OrthogonalGridView> ToViews(List<(int Value, int PointCount)> groups) =>
            groups?.Select(g => new OrthogonalGridView { Spacing = g.Value, Count = g.PointCount }).ToList();

        [Field(Label = "左延伸长度", AllowInput = true, GroupName = "几何参数", SortNo = 3, GroupSortNo = 2)]
        public int LeftExtendLength { get; set; }

        [Field(Label = "右延伸长度", AllowInput = true, GroupName = "几何参数", SortNo = 4, GroupSortNo = 2)]
        public int RightExtendLength { get; set; }

        [Field(Label = "下延伸长度", AllowInput = true, GroupName = "几何参数", SortNo = 5, GroupSortNo = 2)]
        public int BottomExtendLength { get; set; }

        [Field(Label = "上延伸长度", AllowInput = true, GroupName = "几何参数", SortNo = 6, GroupSortNo = 2)]
        public int TopExtendLength { get; set; }
    }
}
