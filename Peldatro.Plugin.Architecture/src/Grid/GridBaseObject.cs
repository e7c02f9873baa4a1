/*
 * Base for grid render objects: it turns point picking off by default and offers a helper that
 * compacts an orthogonal grid input's spacing groups.
 */
using Peldatro.Sketch.Application.Contracts.Dtos.Grid;
using Peldatro.Plugin.Sketch.RenderObjects;
using System;
using System.Collections.Generic;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Grid
{
    public abstract class GridBaseObject : SketchBaseObject
    {
        /// <summary>
        /// ChangedGridBase overrides this back to true for its interactive edits.
        /// </summary>
        protected override bool _needGetPoint => false;

        /// <summary>
        /// 合并重复的间距组
        /// </summary>
        protected void MergeSpacingGroups(OrthogonalGridInputDTO dto)
        {
            // A null DTO is left untouched.
            if(dto == null)
            {
                return;
            }
            var verticalDTOs = new List<(int, int)>();
            var horizontalDTOs = new List<(int, int)>();
            Tuple<int, int> groupTup = null;
            // Only adjacent groups with equal spacing merge, with their counts summed, so
            // (3000,2),(3000,1),(6000,1),(3000,1) becomes (3000,3),(6000,1),(3000,1). The last
            // group is flushed after the loop, so each spacing list needs at least one group.
            for(int i = 0; i < dto.VerticalSpacingGroups.Count; i++)
            {
                var group = dto.VerticalSpacingGroups[i];
                if(groupTup == null)
                {
                    groupTup = new Tuple<int, int>(group.Item1, group.Item2);
                }
                else
                {
                    if(groupTup.Item1 == group.Item1)
                    {
                        groupTup = new Tuple<int, int>(groupTup.Item1, groupTup.Item2 + group.Item2);
                    }
                    else
                    {
                        verticalDTOs.Add((groupTup.Item1, groupTup.Item2));
                        groupTup = new Tuple<int, int>(group.Item1, group.Item2);
                    }
                }
            }
            verticalDTOs.Add((groupTup.Item1, groupTup.Item2));
            dto.VerticalSpacingGroups = verticalDTOs;

            // The horizontal list is merged by the same run-length pass, with the accumulator
            // reset first so no vertical group carries over.
            groupTup = null;
            for(int i = 0; i < dto.HorizontalSpacingGroups.Count; i++)
            {
                var group = dto.HorizontalSpacingGroups[i];
                if(groupTup == null)
                {
                    groupTup = new Tuple<int, int>(group.Item1, group.Item2);
                }
                else
                {
                    if(groupTup.Item1 == group.Item1)
                    {
                        groupTup = new Tuple<int, int>(groupTup.Item1, groupTup.Item2 + group.Item2);
                    }
                    else
                    {
                        horizontalDTOs.Add((groupTup.Item1, groupTup.Item2));
                        groupTup = new Tuple<int, int>(group.Item1, group.Item2);
                    }
                }
            }
            horizontalDTOs.Add((groupTup.Item1, groupTup.Item2));
            dto.HorizontalSpacingGroups = horizontalDTOs;

        }
    }
}
