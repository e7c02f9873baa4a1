/*
 * Slab accessory input that places the member 50 below its reference by default, through both the
 * property initializer and the field's DefaultValue.
 */
using Peldatro.Abstract;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure
{
    /// <summary>
    /// 附属结构构件，板附属构件
    /// </summary>
    [Serializable]
    public abstract class AccessorySlabBaseInputDTO : AccessoryStrucrureBaseInputDTO
    {
        [Field(Label = "标高", AllowInput = true, DefaultValue = "-50", PropertyWindowGroup = Abstract.Enum.PropertyWindowGroup.Geometry, SortNo = 1)]
        public override int BottomHeight { get; set; } = -50;
    }
}
