using System.Collections.Generic;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Room;

/// <summary>
/// 计算同层外墙装饰线输入
/// </summary>
public class ComputeOuterCladdingInputDTO
{
    /// <summary>
    /// 选中的所有典型层Id
    /// </summary>
    public List<long> TypicalFloorIds { get; set; }
}
