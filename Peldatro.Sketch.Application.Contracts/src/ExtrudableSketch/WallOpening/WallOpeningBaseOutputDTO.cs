using System.Collections.Generic;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.Inputs;
using Newtonsoft.Json;
using Rhino.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;

/// <summary>
/// Shared geometry and linked ids for every wall opening, such as the host wall, the lintel and the
/// accessory slabs.
/// </summary>
public abstract class WallOpeningBaseOutputDTO : ExtrudableSketchBaseOutputDTO
{
    /// <summary>
    /// 嵌入墙的Id
    /// </summary>
    public long WallId { get; set; }

    public long OpeningFrameId { get; set; }

    /// <summary>
    /// 名称
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 编号
    /// </summary>
    public virtual string SerialNumber { get; set; }

    /// <summary>
    /// 后缀
    /// </summary>
    public string Postfix { get; set; }

    /// <summary>
    /// 宽度
    /// </summary>
    public virtual int Width { get; set; }

    /// <summary>
    /// 厚度
    /// </summary>
    public int Thickness { get; set; }

    /// <summary>
    /// 门/窗平面
    /// </summary>
    public Plane Plane { get; set; }
    /// <summary>
    /// Vertical extrusion by the opening height. Openings that start at floor level get 50 extra,
    /// so Height 2100 with BottomHeight 0 extrudes 2150, while a 900 sill with Height 1200 extrudes
    /// exactly 1200.
    /// </summary>
    public override Vector3d ExtrusionVector
    {
        get
        {
            if (BottomHeight == 0)
            {
                return Vector3d.ZAxis * (Height + 50);
            }
            else
            {
                return Vector3d.ZAxis * Height;
            }
        }
    }
    /// <summary>
    /// 参考线：大多是开口线中点
    /// </summary>
    public Curve BaseCurve { get; set; }
    /// <summary>
    /// 门槛线列表：开洞下线或开洞下线两端垂直于洞口中点方向延伸若干厘米（自定义）
    /// </summary>
    public List<Curve> SillLine { get; set; }

    /// <summary>
    /// 开口造型的轮廓线（是开洞的线组）
    /// </summary>
    public List<Curve> FrameShape { get; set; } = new List<Curve>();

    /// <summary>
    /// Openings can never be dragged directly.
    /// </summary>
    public override bool CanDrag => false;

    /// <summary>
    /// 门头构造板Id
    /// </summary>
    public long LintelId { get; set; }
    /// <summary>
    /// 防水反坎构造板Id
    /// </summary>
    public long AccessorySlabId { get; set; }
    /// <summary>
    /// 女儿墙压顶构造板Id
    /// </summary>
    public long CopingId { get; set; }
}
