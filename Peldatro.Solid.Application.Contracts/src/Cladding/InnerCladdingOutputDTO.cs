using Peldatro.Abstract;
using Peldatro.Common;

namespace Peldatro.Solid.Application.Contracts.Dtos.Cladding
{
    /// <summary>
    /// 内面层输出类
    /// </summary>
    public class InnerCladdingOutputDTO : CladdingBaseOutputDTO
    {
        public override IShapeInput GetShapeInput()
        {
            // Converted to the inner cladding input through PeldatroAutoMapper.
            return PeldatroAutoMapper.MapTo<InnerCladdingInputDTO>(this);
        }
    }
}
