/*
 * One row of orthogonal grid input: the axis spacing, default 1000, and the number of axis lines,
 * default 1. Both values are editable through Field attributes.
 */
using Peldatro.Abstract;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Grid
{
    [Serializable]
    public class OrthogonalGridView 
    {
        #region 属性

        /// <summary>
        /// 轴距间距
        /// </summary>
        [Field(Label = "轴距",AllowInput =true)]
        public int Spacing { get; set; } = 1000;

        /// <summary>
        /// 轴线数量
        /// </summary>
        [Field(Label = "数量", AllowInput = true)]
        public int Count { get; set; } = 1;

        #endregion
    }
}
