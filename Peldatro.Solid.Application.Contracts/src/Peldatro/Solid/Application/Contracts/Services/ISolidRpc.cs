/*
 * RPC contract for the solid service with one POST call that computes outer cladding from floor
 * rooms and returns the solids to add and delete.
 */
using System.Threading.Tasks;
using Peldatro.Abstract;
using Peldatro.Solid.Application.Contracts.Dtos;
using Peldatro.Solid.Application.Contracts.Dtos.Cladding;

namespace Peldatro.Solid.Application.Contracts.Services
{
    public interface ISolidRpc
    {
        #region 为了从方块转为实体的迁移而建立的函数
        [PeldatroRpc(Route = "/solid/computeoutercladding", Method = "post")]
        Task<SolidChangeBaseDto> ComputeOuterCladdingAsync(ComputeCladdingInputDTO solidRoomInputs);
        #endregion
    }
}
