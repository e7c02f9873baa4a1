using System.Collections.Generic;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.Inputs;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.Outputs;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;

/// <summary>
/// 转角窗
/// </summary>
public class CornerBayWindowOutputDTO : WindowBaseOutputDTO
{
    /// <summary>
    /// Corner bay window that spans two walls, with one opening centre line, wall id and width for
    /// each wall.
    /// </summary>
    public Curve SlabContour { get; set; }
    /// <summary>
    /// 第一道墙开洞中线
    /// </summary>
    public Curve FirstMidCurve { get; set; }
    /// <summary>
    /// 第二道墙开洞中线
    /// </summary>
    public Curve SecondMidCurve { get; set; }
    /// <summary>
    /// 第一道墙Id
    /// </summary>
    public long FirstWallId { get; set; }
    /// <summary>
    /// 第二道墙Id
    /// </summary>
    public long SecondWallId { get; set; }
    /// <summary>
    /// 第一道墙宽度
    /// </summary>
    public int FirstWidth { get; set; }
    /// <summary>
    /// 第二道墙宽度
    /// </summary>
    public int SecondWidth { get; set; }
    /// <summary>
    /// 飘窗板宽度（内墙皮到伸出远端）
    /// </summary>
    public int SlabWidth { get; set; }
    /// <summary>
    /// Unlike the plain bay window, this one keeps a list of beam ids, one per beam it produces.
    /// </summary>
    public int EndsExtension { get; set; }

    public int FrameWidth { get; set; }
    /// <summary>
    /// 上侧板id
    /// </summary>
    public long TopSlabId { get; set; }
    /// <summary>
    /// 下侧板id
    /// </summary>
    public long BottomSlabId { get; set; }
    /// <summary>
    /// 梁id
    /// </summary>
    public List<long> BeamIds { get; set; }

    /// <summary>
    /// Maps the computed corner bay result back to editable inputs.
    /// </summary>
    public override IShapeInput GetShapeInput()
    {
        return this.MapTo<CornerBayWindowOutputDTO, CornerBayWindowInputDTO>();
    }
}
