/*
 * Accumulates the sketches an operation adds and removes, plus the ids of affected solid sketches.
 * Every add goes through PreProcess, which drops any earlier entry with the same Id from both
 * lists, so the latest call for an Id decides whether it ends up as new or deleted. MergeResult
 * replays another result's lists through the same adds and unions the affected ids.
 */
using Peldatro.Shared.Application.Contracts.Dtos;
using System.Collections.Generic;
using System.Linq;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    public class SketchChangeBaseDto
    {
        /// <summary>
        /// 新增SketchOuput列表
        /// </summary>
        public List<ShapeOutputBaseDto> NewSketchList { get; set; } = new List<ShapeOutputBaseDto>();
        /// <summary>
        /// 被删除SketchOuput列表
        /// </summary>
        public List<ShapeOutputBaseDto> DeleteSketchList { get; set; } = new List<ShapeOutputBaseDto>();
        /// <summary>
        /// 被影响的实体sketch
        /// </summary>
        public List<long> RelativeSketchIdsOfSolid { get; set; } = new List<long>();

        public SketchChangeBaseDto MergeResult(SketchChangeBaseDto r2)
        {
            // Entries are replayed in list order, new ones first and then deleted ones, so an Id
            // present in both of r2's lists ends up as deleted; r2 itself is only read.
            r2.NewSketchList.ForEach(x => AddNewSketch(x as SketchBaseOutputDto));
            r2.DeleteSketchList.ForEach(x => AddDeleteSketch(x as SketchBaseOutputDto));
            // The union already removes duplicates; the result is a new list that replaces the old
            // one.
            RelativeSketchIdsOfSolid = RelativeSketchIdsOfSolid.Union(r2.RelativeSketchIdsOfSolid).Distinct().ToList();
            return this;
        }

        #region 若有相同Id，则替换
        /// <summary>
        /// 对SketchBaseOutputDto进行预处理
        /// </summary>
        /// <param name="sketchBaseOutputDto"></param>
        /// <returns></returns>
        private bool PreProcess(SketchBaseOutputDto sketchBaseOutputDto)
        {
            if (sketchBaseOutputDto is ExtrudableSketchBaseOutputDTO extrudableSketch)
            {
                // 获取当前新增，删除集合中的Sketch
                var pSketch = NewSketchList.Union(DeleteSketchList).FirstOrDefault(x => x.Id == extrudableSketch.Id);
                if (pSketch != null)
                {
                    var s = pSketch as ExtrudableSketchBaseOutputDTO;
                    // The flag only escalates: an earlier true forces true, while an earlier false
                    // leaves the incoming value as it is.
                    if (s.IsNeedUpdateSolid)
                    {
                        // 如果之前的需要更新几何，则当前还需要更新几何
                        extrudableSketch.IsNeedUpdateSolid = true;
                    }
                }
            }

            if (NewSketchList.Any(n => n.Id == sketchBaseOutputDto.Id))
            {
                //若新增SketchOuput列表中已包含此Id,则移除此Id
                NewSketchList.RemoveWhere(n => n.Id == sketchBaseOutputDto.Id);
            }

            if (DeleteSketchList.Any(d => d.Id == sketchBaseOutputDto.Id))
            {
                //若被删除SketchOuput列表中已包含此Id,则移除此Id
                DeleteSketchList.RemoveWhere(n => n.Id == sketchBaseOutputDto.Id);
            }

            // Always true, so both add methods append after the cleanup. Example: Id 7 added as
            // new and then deleted leaves only a delete entry for 7.
            return true;
        }

        /// <summary>
        /// 添加新增的SketchOuput
        /// </summary>
        /// <param name="sketchBaseOutputDto"></param>
        public void AddNewSketch(SketchBaseOutputDto sketchBaseOutputDto)
        {
            if (PreProcess(sketchBaseOutputDto))
            {
                NewSketchList.Add(sketchBaseOutputDto);
            }
        }

        /// <summary>
        /// 添加删除的SketchOuput
        /// </summary>
        /// <param name="sketchBaseOutputDto"></param>
        public void AddDeleteSketch(SketchBaseOutputDto sketchBaseOutputDto)
        {
            if (PreProcess(sketchBaseOutputDto))
            {
                DeleteSketchList.Add(sketchBaseOutputDto);
            }
        }
        #endregion
    }
}
