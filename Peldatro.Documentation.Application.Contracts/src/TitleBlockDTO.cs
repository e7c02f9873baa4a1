/*
 * Carries a title block's content: border and grid curves as Rhino.Geometry curves, the field
 * keys, building and sheet values, and an insertion plane for each variable value.
 */
using Rhino.Geometry;
using System.Collections.Generic;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    public class TitleBlockDTO
    {
        public string Name { get; set; }
        public List<Curve> PrimaryBorders { get; set; }
        public List<Curve> GridLines { get; set; }
        public List<string> Keys { get; set; }
        public List<string> BuildingInfoValues { get; set; }
        public List<string> SheetInfoValues { get; set; }


        /// <summary>
        /// 可变量的插入坐标
        /// </summary>
        public Dictionary<string, Plane> ValuePlanes { get; set; }
    }
}
