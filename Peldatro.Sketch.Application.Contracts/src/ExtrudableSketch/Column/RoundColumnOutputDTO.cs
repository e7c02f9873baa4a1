/*
 * Round column output with a diameter that defaults to 800 and three property-window buttons for
 * the operations group. Each button names one of this class's methods. Each method only raises a
 * shape property-window event carrying its own name and this object, leaving the placement to
 * whatever handles that event.
 */
using Peldatro.Abstract;
using Peldatro.Common;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column
{
    public class RoundColumnOutputDTO : ColumnBaseOutputDTO
    {
        [Field(Label = "直径", DefaultValue = 800, ReadOnly = false)]
        public int Diameter { get; set; } = 800;


        /// <summary>
        /// MethodName uses nameof, so renaming a placement method keeps its button pointing at it.
        /// SortNo orders the buttons 1 to 3 within group sort 3.
        /// </summary>
        public PropertyWindowButton PropertyWindowButton1 { get; set; } = new PropertyWindowButton()
        {
            Label = "单点设柱",
            MethodName = nameof(SetRoundColumnAtPoint),
            GroupName = "操作",
            GroupSortNo = 3,
            SortNo = 1,


        };

        public PropertyWindowButton PropertyWindowButton2 { get; set; } = new PropertyWindowButton()
        {
            Label = "轴线设柱",
            MethodName = nameof(SetRoundColumnAtGridLine),
            GroupName = "操作",
            GroupSortNo = 3,
            SortNo = 2,

        };

        public PropertyWindowButton PropertyWindowButton3 { get; set; } = new PropertyWindowButton()
        {
            Label = "轴网设柱",
            MethodName = nameof(SetRoundColumnAtGrid),
            GroupName = "操作",
            GroupSortNo = 3,
            SortNo = 3,

        };



        /// <summary>
        /// Uses the two-type mapper overload, mapping explicitly from the output type to
        /// RoundColumnInputDTO.
        /// </summary>
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<RoundColumnOutputDTO, RoundColumnInputDTO>(this);
        }

        /// <summary>
        /// The event name equals the method name, so any handler keyed on this string must change
        /// together with the method.
        /// </summary>
        public void SetRoundColumnAtPoint()
        {
            Peldatro.Abstract.Events.TriggerShapePropertyWindowEvent(nameof(SetRoundColumnAtPoint), new object[] { this });
        }

        public void SetRoundColumnAtGridLine()
        {
            Peldatro.Abstract.Events.TriggerShapePropertyWindowEvent(nameof(SetRoundColumnAtGridLine), new object[] { this });
        }

        public void SetRoundColumnAtGrid()
        {
            Peldatro.Abstract.Events.TriggerShapePropertyWindowEvent(nameof(SetRoundColumnAtGrid), new object[] { this });
        }

    }
}
