using Peldatro.Abstract;
using Rhino.Geometry;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure
{
    /// <summary>
    /// 附属结构构件，板附属构件
    /// </summary>
    [Serializable]
    public abstract class AccessorySlabBaseOutputDTO : AccessoryStructureBaseOutputDTO
    {
    
    }
}
