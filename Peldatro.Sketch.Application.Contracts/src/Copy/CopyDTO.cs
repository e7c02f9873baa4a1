/*
 * Carries a sketch's copy frame, which is a duplicate or mirror of a source frame, between the
 * property panel and the output shape. The input type holds the source id, outline, mirror axis
 * and transform, activation flag, count, number and chosen disciplines, and it exposes read-only
 * "是"/"否" strings for the panel. When the panel edits the multi-select DisciplineStrs, whose
 * options come from GetDisciplines, OnDisciplineChanged rebuilds the Disciplines enum list from
 * the chosen names. The output type carries the same data and turns back into an input through
 * MapTo in GetShapeInput. Its discipline names are derived from Disciplines.
 */
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Shared.Application.Contracts.Dtos;
using Newtonsoft.Json;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using Peldatro.Abstract.Enum;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Copy
{
    [Serializable]
    public class CopyInputDTO : SketchBaseInputDto
    {
        public override PeldatroObjectType ObjectType => PeldatroObjectType.Copy;
        public override string DisplayName => "副本框";
        public override Discipline Discipline => Abstract.Enum.Discipline.None;

        /// <summary>
        /// 源本Id
        /// </summary>
        public long SourceId { get; set; }

        /// <summary>
        /// 镜像轴
        /// </summary>
        public LineCurve MirrorAxis { get; set; }

        /// <summary>
        /// 是否为镜像框
        /// </summary>
        public bool IsMirror { get; set; }

        /// <summary>
        /// 框选轮廓线框
        /// </summary>
        public PolylineCurve Region { get; set; }

        /// <summary>
        /// 是否为镜像框(字符串类型，用于在界面中展示)
        /// </summary>
        [Field(ReadOnly = true, Label = "是否镜像", GroupName = "基本", SortNo = 2)]
        public string IsMirrorStr => IsMirror ? "是" : "否";

        /// <summary>
        /// 镜像矩阵
        /// </summary>
        public Transform Xform { get; set; }

        /// <summary>
        /// 专业类型
        /// </summary>
        public List<Discipline> Disciplines { get; set; }

        /// <summary>
        /// 编号
        /// </summary>
        [Field(Label = "编号", ReadOnly = true, GroupName = "基本", SortNo = 1)]
        public string Number { get; set; }

        /// <summary>
        /// 是否激活镜像（true: 生成镜像；false：生产副本）
        /// </summary>
        public bool IsActivate { get; set; }

        /// <summary>
        /// 复制份数
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// 是否激活镜像(字符串类型，用于在界面中展示)
        /// </summary>
        [Field(Label = "是否激活", ReadOnly = true, GroupName = "基本", SortNo = 3)]
        public string IsActivateStr => IsActivate ? "是" : "否";

        /// <summary>
        /// 专业改变事件
        /// </summary>
        public void OnDisciplineChanged()
        {
            // The list is built by walking every Discipline value in declaration order and keeping
            // each value whose ToName() text appears in DisciplineStrs. The result therefore
            // follows enum order, not selection order, and a selected name that matches no value
            // is dropped. For example, choosing {"结构", "建筑"} yields whichever of the two comes
            // first in the enum, then the other.
            List<Discipline> temp = new();
            foreach (var e in Enum.GetValues(typeof(Discipline)))
            {
                if (DisciplineStrs.Contains(((Discipline)e).ToName()))
                {
                    temp.Add((Discipline)e);
                }
            }
            // The list is replaced, not appended to, so clearing the selection leaves Disciplines
            // empty.
            Disciplines = temp;
        }

        /// <summary>
        /// The base copy is made first, and then IsActivate is cleared, so every frame duplicated
        /// this way starts inactive whatever the original's state.
        /// </summary>
        public override SketchBaseInputDto Copy(Transform xform, bool isMirror)
        {
            var res = base.Copy(xform, isMirror) as CopyInputDTO;
            res.IsActivate = false;
            return res;
        }

        /// <summary>
        /// 获取专业名称
        /// </summary>
        /// <returns></returns>
        public string[] GetDisciplines()
        {
            // These are the options for the discipline multi-select: the ToName() text of each
            // Discipline value, in enum order.
            List<string> res = new();
            foreach (var e in Enum.GetValues(typeof(Discipline)))
            {
                var one = (Discipline)e;
                // None is left out, so it can never be offered or selected in the panel.
                if (one != Discipline.None)
                {
                    res.Add(one.ToName());
                }
            }
            return res.ToArray();
        }

        /// <summary>
        /// 专业类型Strs
        /// </summary>
        [Field(Label = "专业", GetOptionsName = nameof(GetDisciplines), 
            AllowInput = false, FieldSelectType = FieldSelectType.MultiSelect, 
            ReadOnly = false, OnChangedMethod = nameof(OnDisciplineChanged))]
        public string[] DisciplineStrs { get; set; } = new string[]
        {
            "建筑",
            "结构"
        };

    }

    public class CopyOutputDTO : SketchBaseOutputDto
    {
        /// <summary>
        /// Copy frame shapes report that they cannot be dragged.
        /// </summary>
        public override bool CanDrag => false;
        public long SourceId { get; set; }
        public PolylineCurve Region { get; set; }
        public LineCurve MirrorAxis { get; set; }
        public bool IsMirror { get; set; }
        public Transform Xform { get; set; }
        public string[] DisciplineStrs
        {
            // The names are recomputed from Disciplines on every read, so the two never disagree.
            // A null Disciplines makes Select throw here.
            get => Disciplines.Select(x => x.ToName()).ToArray();
        }
        public List<Discipline> Disciplines { get; set; }
        public string Number { get; set; }
        public bool IsActivate { get; set; }
        public int Count { get; set; }
        public override IShapeInput GetShapeInput() => this.MapTo<CopyInputDTO>();
    }
}
