/*
 * Carries a sketch's source frame: its outline, its number and the ids of the copy frames made
 * from it. The input's read-only CopyCount formats the number of CopyIds with a "个" suffix for the
 * property panel, so three ids show as "3个". The output type converts back into a SourceInputDTO
 * through MapTo in GetShapeInput.
 */
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Shared.Application.Contracts.Dtos;
using Newtonsoft.Json;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using Peldatro.Abstract.Enum;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Copy
{
    [Serializable]
    public class SourceInputDTO : SketchBaseInputDto
    {
        public override PeldatroObjectType ObjectType => PeldatroObjectType.Source;
        public override string DisplayName => "源本框";

        /// <summary>
        /// A source frame belongs to no discipline and always reports Discipline.None.
        /// </summary>
        public override Discipline Discipline => Abstract.Enum.Discipline.None;

        /// <summary>
        /// 框选轮廓线框
        /// </summary>
        public PolylineCurve Region { get; set; }
        /// <summary>
        /// 副本Id集合
        /// </summary>
        public List<long> CopyIds { get; set; } = new List<long>();

        /// <summary>
        /// 副本个数
        /// </summary>
        [Field(Label = "副本个数", GroupName = "基本", ReadOnly = true, SortNo = 1)]
        public string CopyCount => $"{CopyIds.Count}个";

        [Field(Label = "编号", GroupName = "基本", ReadOnly = true)]
        public string Number { get; set; }
    }

    public class SourceOutputDTO : SketchBaseOutputDto
    {
        public PolylineCurve Region { get; set; }
        public List<long> CopyIds { get; set; }
        public string Number { get; set; }

        public override IShapeInput GetShapeInput() => this.MapTo<SourceInputDTO>();
    }
}
