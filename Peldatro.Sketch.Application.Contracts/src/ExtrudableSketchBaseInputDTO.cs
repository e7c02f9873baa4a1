/*
 * Keeps the editable heights and outline of an extrudable sketch and moves them when a typical
 * floor's height changes. Copy shifts raised heights by the height difference and moves the sketch
 * geometry along Z to match. ResetBottomHeight runs when DisplayHeight changes, as set by its
 * Field attribute.
 */
using System;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Rhino.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos;

/// <summary>
/// 可拉伸的伪构件DTO
/// </summary>
[Serializable]
public abstract class ExtrudableSketchBaseInputDTO: SketchBaseInputDto
{
    public int TypicalFloorHeight { get; set; }

    public virtual int Height { get; set; }

    /// <summary>
    /// 高度是否是跟随标准层的默认值
    /// </summary>
    public virtual bool IsDefaultHeight { get; set; }

    /// <summary>
    /// 离地高度
    /// </summary>
    [Field(Label = "离地高度", AllowInput = true, DefaultValue = 0, GroupName = "几何参数", SortNo = 9)]
    public virtual int BottomHeight { get; set; }

    /// <summary>
    /// 绘图高度
    /// </summary>
    [Field(Label = "绘图高度", AllowInput = true, DefaultValue = 0, GroupName = "几何参数", SortNo = 10, OnChangedMethod = nameof(ResetBottomHeight))]
    public virtual int DisplayHeight { get; set; }

    public virtual Curve Contour { get; set; }

    /// <summary>
    /// 是否需要更新实体
    /// </summary>
    public virtual bool IsNeedUpdateSolid { get; set; } = true;

    /// <summary>
    /// 标准层改变时调用
    /// </summary>
    /// <param name="typicalFloor"></param>
    public override void Copy(ChangedTypicalFloorDTO typicalFloor)
    {
        base.Copy(typicalFloor);
        if (typicalFloor != null)
        {
            int newHeight = typicalFloor.Height;
            int oldHeight = typicalFloor.OldHeight;
            // Height follows the floor only when IsDefaultHeight is set, so a height the user
            // entered is kept.
            if(IsDefaultHeight)Height = typicalFloor.Height;
            // Example: old 3000, new 3300, DisplayHeight 3500 becomes 3800, and the sketch moves
            // up 300.
            if (DisplayHeight > typicalFloor.Height)
            {
                DisplayHeight += newHeight - oldHeight;
                TransformSketch(Transform.Translation(Vector3d.ZAxis*(newHeight-oldHeight)), out _);
            }

            if(BottomHeight > newHeight)BottomHeight += newHeight - oldHeight;
            if (Discipline == Discipline.Electromechanics)
            {
                // For electromechanics, a value 50 below the old floor follows the floor: 2950
                // becomes 3250 when the floor goes from 3000 to 3300.
                if (DisplayHeight == oldHeight - 50)
                {
                    int newDisplayHeight = newHeight - 50;
                    // The offset is taken from the current DisplayHeight, so it must be computed
                    // before DisplayHeight is assigned.
                    TransformSketch(Transform.Translation(Vector3d.ZAxis * (newDisplayHeight - DisplayHeight)), out _);
                    DisplayHeight = newDisplayHeight;
                }

                if (BottomHeight == oldHeight - 50) BottomHeight = newHeight - 50;
            }

            TypicalFloorHeight = typicalFloor.Height;
        }
    }

    /// <summary>
    /// 输入绘图高度时，离地高度也要跟着变
    /// </summary>
    public void ResetBottomHeight()
    {
        // A zero drawing height puts the bottom at -50. Any other value copies into BottomHeight.
        if (DisplayHeight == 0) BottomHeight = -50;
        else BottomHeight = DisplayHeight;
    }
}
