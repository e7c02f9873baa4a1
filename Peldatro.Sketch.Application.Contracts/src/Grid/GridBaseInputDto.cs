/*
 * Abstract input DTO for grid editing, whose properties carry Field attributes that place them in
 * a form by label, group and sort order. The base point can be edited as text in BasePointString,
 * and BasePointStringChanged is its change handler: it parses the text into BasePoint, or rewrites
 * the text from the current BasePoint when parsing fails. BasePoint itself has no Field attribute
 * and is passed between code paths as a Point3d. Copy, copy-to-floor and mirror display flags are
 * all forced to false.
 */
using Peldatro.Abstract;
using Newtonsoft.Json;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Grid
{
    [Serializable]
    public abstract class GridBaseInputDto : SketchBaseInputDto
    {
        [Field(Label = "轴网编号", AllowInput = true, GroupName = "基本", SortNo = 1, GroupSortNo = 1)]
        public string SerialNumber { get; set; }

        [Field(Label = "旋转角度", AllowInput = true, GroupName = "几何参数", SortNo = 2, GroupSortNo = 2)]
        public double RotationAngle { get; set; }
        [Field(Label = "定位点", AllowInput = false, ReadOnly = false, GroupName = "几何参数", SortNo = 1, GroupSortNo = 2, OnChangedMethod = nameof(BasePointStringChanged))]
        public string BasePointString { get; set; }


     
        
        // 逻辑代码传递的属性，ui层不显示
        public Rhino.Geometry.Point3d BasePoint { get; set; }






        #region 接口不显示
        /// <summary>
        /// Each of these three overrides hides a generic action for grid inputs.
        /// </summary>
        public override bool IsDisplayCopy => false;

        public override bool IsDisplayCopyToFloor => false;

        public override bool IsDisplayMirror => false;

        #endregion

        #region 定位点

        /// <summary>
        /// 监听basePointString的值变化,并验证输入是否正确,如果不正确则还原为原来的值,如果正确则更新basePoint属性
        /// </summary>
        public void BasePointStringChanged()
        {
            // A successful parse replaces BasePoint, and the text is kept as the user typed it.
            var (flag, point) = checkBasePointString();
            if (flag)
            {
                BasePoint = point;
            }
            else
            {
                // Rebuilds the text from the current BasePoint, rounded to two decimals and joined
                // by ASCII commas. For example, invalid input "abc" with BasePoint (1.234, 5, 0)
                // becomes "1.23,5,0".
                BasePointString = Math.Round(BasePoint.X, 2) + "," + Math.Round(BasePoint.Y, 2) + "," + Math.Round(BasePoint.Z, 2);
            }
        }

        /// <summary>
        /// 检查基准点输入是否正确
        /// </summary>
        /// <returns></returns>
        private (bool,Rhino.Geometry.Point3d) checkBasePointString()
        {
            // Text that IsNullOrEmpty rejects fails with a default point.
            if (BasePointString.IsNullOrEmpty())
                return (false, new Rhino.Geometry.Point3d());

            string[] strSplit;
            // The text is split on both the ASCII comma and the full-width comma, and the ASCII
            // split is tested first. "1,2,3" succeeds through either separator style, but mixed
            // input such as "1,2，3" gives two parts in each split and fails.
            strSplit = BasePointString.Split(new char[] { ',' });
            string[] strSplitT = BasePointString.Split(new char[] { '，' });

            if (strSplit.Length == 3)
            {
                // All three parts must parse as doubles, or the result is false. double.TryParse
                // allows surrounding whitespace, so "1, 2, 3" parses.
                if (double.TryParse(strSplit[0], out double X) && double.TryParse(strSplit[1], out double Y) && double.TryParse(strSplit[2], out double Z))
                {
                    return (true, new Rhino.Geometry.Point3d(X, Y, Z));
                }
                return (false, new Rhino.Geometry.Point3d());
            }
            else if (strSplitT.Length == 3)
            {
                if (double.TryParse(strSplitT[0], out double X) && double.TryParse(strSplitT[1], out double Y) && double.TryParse(strSplitT[2], out double Z))
                {
                    return (true, new Rhino.Geometry.Point3d(X, Y, Z));
                }
                return (false, new Rhino.Geometry.Point3d());
            }
            else
            {
                return (false, new Rhino.Geometry.Point3d());
            }
        }
        #endregion

        #region 轴号信息

        /// <summary>
        /// The horizontal and vertical display modes share the same label, options, group and sort
        /// numbers. Each defaults to the first option.
        /// </summary>
        [Field(Label = "显示模式", AllowInput = true, Options = new object[] { "起点标注", "终点标注", "双侧标注" }, DefaultValue = "起点标注", GroupName = "轴号", SortNo = 5, GroupSortNo = 4, OnChangedMethod = nameof(HorizontalDisplayModelChanged))]
        public string HorizontalDisplayModel { get; set; } = "起点标注";
        public void HorizontalDisplayModelChanged()
        {
        }

        [Field(Label = "显示模式", AllowInput = true, Options = new object[] { "起点标注", "终点标注", "双侧标注" }, DefaultValue = "起点标注", GroupName = "轴号", SortNo = 5, GroupSortNo = 4, OnChangedMethod = nameof(VerticalDisplayModelChanged))]
        public string VerticalDisplayModel { get; set; } = "起点标注";

        public void VerticalDisplayModelChanged()
        {
        }

        #endregion
    }
}
