/*
 * Facade cladding input, one face per facade version; it fixes the object type to Facade and adds
 * the owning building Id.
 */
using Peldatro.Abstract.Enum;

namespace Peldatro.Solid.Application.Contracts.Dtos.Cladding
{
    /// <summary>
    /// 外立面各个版本的面
    /// </summary>
    public class FacadeInputDTO : CladdingBaseInputDTO
    {
        public override PeldatroObjectType ObjectType => PeldatroObjectType.Facade;
        public override string DisplayName => "内面层";
        public long BuildingId { get; set; }
    }
}
