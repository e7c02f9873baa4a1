using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.Inputs;
using Rhino.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;

/// <summary>
/// 带窗户的门
/// </summary>
public class DoorWithWindowOutputDTO : WallOpeningBaseOutputDTO
{
    /// <summary>
    /// Extrudes horizontally along the plane's Y axis by the wall thickness instead of upward like
    /// the base opening. For example, Thickness 200 gives a 200 mm extrusion along Y.
    /// </summary>
    public override Vector3d ExtrusionVector => Plane.YAxis * Thickness;

    /// <summary>
    /// 门的宽度
    /// </summary>
    public int DoorWidth { get; set; }
    /// <summary>
    /// 左侧宽度
    /// </summary>
    public int DoorLeftWidth { get; set; }
    /// <summary>
    /// 右侧宽度
    /// </summary>
    public int DoorRightWidth { get; set; }

    /// <summary>
    /// 门的厚度
    /// </summary>
    public int DoorThickness { get; set; }

    /// <summary>
    /// 左侧窗宽
    /// </summary>
    public int LeftWindowWidth { get; set; }
    /// <summary>
    /// 左侧窗底距门底
    /// </summary>
    public int LeftWindowBottomHeight { get; set; }

    /// <summary>
    /// 右侧窗宽
    /// </summary>
    public int RightWindowWidth { get; set; }
    /// <summary>
    /// 右侧窗底距门底
    /// </summary>
    public int RightWindowBottomHeight { get; set; }


    /// <summary>
    /// 防火等级
    /// </summary>
    public string FireRatingTypeName { get; set; }

    /// <summary>
    /// Door thickness is always reset to 40 on the way back to inputs, whatever value this output
    /// carried.
    /// </summary>
    public override IShapeInput GetShapeInput()
    {
        var result = this.MapTo<DoorWithWindowOutputDTO, DoorWithWindowInputDTO>();
        result.DoorThickness = 40;
        return result;
    }
}
