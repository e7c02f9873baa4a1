using Peldatro.Shared.Events;

namespace Peldatro.Sketch.Application.Contracts.Events;

/// <summary>
/// 上传对伪构件的编辑操作
/// </summary>
public class SketchCommitData
{ 
    /// <summary>
    /// 已新增的伪构件
    /// </summary>
    public string[] Inputs { get; set; }
    
    /// <summary>
    /// 已删除的伪构件
    /// </summary>
    public string[] Deletes { get; set; }
    
    /// <summary>
    /// 计算的项目id
    /// </summary>
    public long ProjectId { get; set; }
    
    /// <summary>
    /// 计算发起人
    /// </summary>
    public long UserId { get; set; }

    /// <summary>
    /// 关联伪构件
    /// </summary>
    public long[] RelativeSketchIds { get; set; }
}


public class SketchCommitEvent : EventEntity<SketchCommitData>
{
    /// <summary>
    /// 1：算量客户端 2：FC客户端 
    /// </summary>
    public string From { get; set; }

    /// <summary>
    /// Leaves From and the event data unset.
    /// </summary>
    public SketchCommitEvent()
    {
        
    }

    /// <summary>
    /// eventSourve goes to the base as the event source. From only records which client sent the
    /// commit.
    /// </summary>
    public SketchCommitEvent(long id, SketchCommitData sketchCommitData, string eventSourve, string from) : base(id, sketchCommitData, eventSourve)
    {
        From = from;
    }
}
