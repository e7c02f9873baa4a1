/*
 * Inner cladding input that fixes the object type to InnerCladding and sets its display name,
 * inheriting everything else from the cladding base.
 */
using Peldatro.Abstract.Enum;

namespace Peldatro.Solid.Application.Contracts.Dtos.Cladding
{
    /// <summary>
    /// 内面层输入类
    /// </summary>
    public class InnerCladdingInputDTO : CladdingBaseInputDTO
    {
        public override PeldatroObjectType ObjectType => PeldatroObjectType.InnerCladding;
        public override string DisplayName => "内面层";
    }
}
