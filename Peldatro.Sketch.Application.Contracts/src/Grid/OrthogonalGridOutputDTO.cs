/*
 * Output for an orthogonal grid that holds its vertical and horizontal curves, their extension
 * lengths, numbering strings, and spacing groups as pairs of spacing and count. RegionnBox derives
 * the grid's bounds from both curve sets on each read. GetShapeInput maps this object back into an
 * OrthogonalGridInputDTO and then rebuilds the fields that mapping alone does not fill: the tab
 * flags, the base point text and the grid view lists. Dragging is turned off for this object.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using Peldatro.Geometry;
using Peldatro.Common;
using Peldatro.Abstract;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Grid
{
    [Serializable]
    public class OrthogonalGridOutputDTO : GridBaseOutputDTO
    {
        /// <summary>
        /// 竖向类轴线
        /// </summary>
        public List<Curve> Verticals { get; set; }

        /// <summary>
        /// 横向类轴线
        /// </summary>
        public List<Curve> Horizontals { get; set; }


        /// <summary>
        /// 左延伸长度
        /// </summary>
        public int LeftExtendLength { get; set; }

        /// <summary>
        /// 右延伸长度
        /// </summary>
        public int RightExtendLength { get; set; }

        /// <summary>
        /// 下延伸长度
        /// </summary>
        public int BottomExtendLength { get; set; }

        /// <summary>
        /// 上延伸长度
        /// </summary>
        public int TopExtendLength { get; set; }
        /// <summary>
        /// 竖向轴网开间间距组
        /// </summary>
        public List<(int, int)> VerticalSpacingGroups { get; set; }

        /// <summary>
        /// 横向轴网开间间距组
        /// </summary>
        public List<(int, int)> HorizontalSpacingGroups { get; set; }

        public string HorizontalNumber { get; set; }
        public string VerticalNumber { get; set; }
        public string HorizontalStartNumber { get; set; }
        public string VerticalStartNumber { get; set; }

        /// <summary>
        /// 显示页签栏类型，是横向轴网还是竖向轴网 
        /// </summary>
        public bool IsShowHorizontalTab { get; set; }

        /// <summary>
        /// 该轴网的包围盒，执行轴网对象的边界内容使用
        /// </summary>
        public BoundingBox RegionnBox
        {
            get
            {
                // The box is built from the horizontal curves measured in the grid's Plane and
                // then grown to cover the vertical curves as well, so the result covers both sets.
                var box = Horizontals.GetBoundingBox(Plane);
                box.Union(Verticals.GetBoundingBox(Plane));
                return box;
            }
        }

        public override IShapeInput GetShapeInput()
        {
            var input = PeldatroAutoMapper.MapTo<OrthogonalGridOutputDTO, OrthogonalGridInputDTO>(this);
            // The two flags are set as opposites, so exactly one of them is true.
            input.IsHorizontal = IsShowHorizontalTab;
            input.IsVertical = !IsShowHorizontalTab;
            input.HorizontalGridViews = new List<OrthogonalGridView>();
            // Each coordinate is rounded to two decimals and the three are joined with commas; for
            // example, BasePoint (1234.567, 89.1, 0) becomes "1234.57,89.1,0".
            input.BasePointString = $"{Math.Round(BasePoint.X, 2)},{Math.Round(BasePoint.Y, 2)},{Math.Round(BasePoint.Z, 2)}";
            // Each (spacing, count) pair becomes one view in the same order; for example, (6000,
            // 3) yields Spacing 6000 and Count 3. The list is newly created just above, so
            // whatever the mapper put there is replaced.
            foreach (var item in HorizontalSpacingGroups)
            {
                input.HorizontalGridViews.Add(new OrthogonalGridView { Spacing = item.Item1, Count = item.Item2 });
            }
            input.VerticalGridViews = new List<OrthogonalGridView>();
            foreach (var item in VerticalSpacingGroups)
            {
                input.VerticalGridViews.Add(new OrthogonalGridView { Spacing = item.Item1, Count = item.Item2 });
            }
            return input;
        }

        /// <summary>
        /// This grid output reports that it cannot be dragged.
        /// </summary>
        public override bool CanDrag => false;
    }
}
