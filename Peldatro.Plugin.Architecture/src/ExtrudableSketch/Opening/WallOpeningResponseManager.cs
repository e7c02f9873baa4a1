/*
 * Rebuilds wall openings when a wall's thickness changes. The constructor hooks the workspace's
 * wall-change event. The handler compares the old and new wall and gathers the openings on the
 * same typical floor that sit on that wall. It rebuilds each one through the sketch plugin's
 * builder for its object type. Openings whose build reports an error are logged, and the rest are
 * committed to the workspace as one batch on the UI thread.
 */
using System.Collections.Generic;
using System.Linq;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Opening;

public class WallOpeningResponseManager
{
    /// <summary>
    /// Each instance subscribes once, so a second instance would rebuild and commit every affected
    /// opening twice per wall change.
    /// </summary>
    public WallOpeningResponseManager()
    {
        #region Subscribe to wall change events to update the wall openings if the wall structural elements are changed
        Plugin.Graphics.Workspace.Instance.OnWallChanged += UpdateWallOpeningOnWallChanged;
        #endregion
    }

    private void UpdateWallOpeningOnWallChanged(global::Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall.WallOutputDto oldWall, global::Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall.WallOutputDto newWall)
    {
        // Both snapshots are needed to compare widths, so an event with either side null does
        // nothing.
        if (oldWall is not null && newWall is not null)
        {
            // Only a change to LeftWidth or RightWidth triggers a rebuild, and any other edit to
            // the wall leaves its openings untouched.
            if (oldWall.LeftWidth != newWall.LeftWidth ||
                oldWall.RightWidth != newWall.RightWidth)
            {
                // Openings are matched against the old wall's Id, which is the id they already
                // hold.
                long wallId = oldWall.Id;

                // Filtering by the wall's typical floor first means the per-wall checks below only
                // run on openings from that floor.
                List<global::Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.WallOpeningBaseOutputDTO> affected = Plugin.Graphics.Workspace.Instance.Shapes
                                                                                                                                .OfType<global::Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.WallOpeningBaseOutputDTO>()
                                                                                                                                .Where(x => x.TypicalFloorId == oldWall.TypicalFloorId)
                                                                                                                                .ToList();


                List<global::Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.WallOpeningBaseOutputDTO> dtosToCommit = new();

                foreach (global::Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.WallOpeningBaseOutputDTO dto in affected)
                {
                    // Corner window types span two walls, so a match on either id counts. For
                    // example, a corner window with FirstWallId 3 and SecondWallId 7 is rebuilt
                    // when wall 7 widens, while any other opening matches on its single WallId.
                    if (dto is global::Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.CornerBayWindowOutputDTO cornerBayWindowOutputDTO)
                    {
                        if (cornerBayWindowOutputDTO.FirstWallId == wallId || cornerBayWindowOutputDTO.SecondWallId == wallId)
                        {
                            dtosToCommit.Add(cornerBayWindowOutputDTO);
                        }
                    }
                    else if (dto is global::Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.CornerWindowOutputDTO cornerWindowOutputDTO)
                    {
                        if (cornerWindowOutputDTO.FirstWallId == wallId || cornerWindowOutputDTO.SecondWallId == wallId)
                        {
                            dtosToCommit.Add(cornerWindowOutputDTO);
                        }
                    }
                    else
                    {
                        if (dto.WallId == wallId)
                        {
                            dtosToCommit.Add(dto);
                        }
                    }
                }

                List<string> errors = new List<string>();

                List<Abstract.IShapeInput> commitDtos = new List<Abstract.IShapeInput>();

                foreach (global::Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.WallOpeningBaseOutputDTO dto in dtosToCommit)
                {
                    // An opening whose ObjectType has no entry in the map is skipped, and it is
                    // neither logged nor committed.
                    if (Plugin.Sketch.SketchPlugin.SketchBaseObjectMap.TryGetValue(dto.ObjectType, out var baseObject))
                    {
                        Abstract.IShapeInput input = dto.GetShapeInput();

                        // The builder reports failure through ErrorMsg rather than throwing, so
                        // the message is read right after each build.
                        baseObject.Build(input);

                        WallOpeningBaseObject wallOpeningBaseObject = baseObject as WallOpeningBaseObject;

                        if (wallOpeningBaseObject.ErrorMsg != null)
                        {
                            errors.Add(wallOpeningBaseObject.ErrorMsg);
                        }
                        else
                        {
                            commitDtos.Add(input);
                        }
                    }
                }

                // A failed opening is only logged, and the openings that built still commit.
                errors.ForEach(x => global::Serilog.Log.Error(x + "\n"));

                // Invoke blocks this handler until the delegate has run on the UI thread. The
                // commit task it starts isn't awaited, so its result isn't observed here, and an
                // empty batch is still sent.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    Plugin.Graphics.Workspace.Instance.CommitInputAsync([.. commitDtos], "add", "input");
                });


            }
        }
    }
}
