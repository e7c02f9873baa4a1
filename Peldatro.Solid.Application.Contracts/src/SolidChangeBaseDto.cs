/*
 * Collects the solids an operation adds and deletes, and merges several such results so that a
 * later change overrides an earlier one for the same Id.
 */
using Peldatro.Shared.Application.Contracts.Dtos;
using System.Collections.Generic;
using System.Linq;

namespace Peldatro.Solid.Application.Contracts.Dtos
{
    /// <summary>
    /// 对实体的操作返回
    /// </summary>
    public class SolidChangeBaseDto
    {
        /// <summary>
        /// 需要新增的实体
        /// </summary>
        public List<ShapeOutputBaseDto> NewSketchList { get; set; } = new List<ShapeOutputBaseDto>();

        /// <summary>
        /// 需要删除的实体
        /// </summary>
        public List<ShapeOutputBaseDto> DeleteSketchList { get; set; } = new List<ShapeOutputBaseDto>();

        /// <summary>
        /// Own entries whose Id is in either incoming list are removed first, then the incoming
        /// lists are appended. For example, own new Id 5 plus incoming delete Id 5 leaves 5 only in
        /// the delete list. Reversing the order would strip the incoming entries as well.
        /// </summary>
        public void MergeResult(SolidChangeBaseDto solidChange)
        {
            //如果新增和删除存在同一个Id，那么都删除
            NewSketchList.RemoveAll(x => solidChange.NewSketchList.Any(n => n.Id == x.Id));
            NewSketchList.RemoveAll(x => solidChange.DeleteSketchList.Any(n => n.Id == x.Id));
            DeleteSketchList.RemoveAll(x => solidChange.NewSketchList.Any(n => n.Id == x.Id));
            DeleteSketchList.RemoveAll(x => solidChange.DeleteSketchList.Any(n => n.Id == x.Id));

            NewSketchList = NewSketchList.Union(solidChange.NewSketchList).ToList();
            DeleteSketchList = DeleteSketchList.Union(solidChange.DeleteSketchList).ToList();
        }
    }
}
