/*
 * Outer cladding input that pins the object type to OuterCladding and gives its own display name;
 * the rest comes from the base.
 */
using Peldatro.Abstract.Enum;

namespace Peldatro.Solid.Application.Contracts.Dtos.Cladding
{
    /// <summary>
    /// 外部面层输入类
    /// </summary>
    public class OuterCladdingInputDTO : CladdingBaseInputDTO
    {
        public override PeldatroObjectType ObjectType => PeldatroObjectType.OuterCladding;
        public override string DisplayName => "外立面初始面层";
    }
}
