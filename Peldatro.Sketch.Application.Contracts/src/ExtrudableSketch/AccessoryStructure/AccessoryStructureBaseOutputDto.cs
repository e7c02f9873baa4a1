using Peldatro.Abstract;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure
{
    /// <summary>
    /// 附属结构构件
    /// </summary>
    public abstract class AccessoryStructureBaseOutputDTO : ExtrudableSketchBaseOutputDTO, IAccessoryStructure
    {
    }
}
