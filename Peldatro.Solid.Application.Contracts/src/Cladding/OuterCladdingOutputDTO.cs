using System;
using Peldatro.Abstract;
using Peldatro.Common;

namespace Peldatro.Solid.Application.Contracts.Dtos.Cladding
{
    /// <summary>
    /// 外部面层输出类
    /// </summary>
    [Serializable]
    public class OuterCladdingOutputDTO : CladdingBaseOutputDTO
    {
        public override IShapeInput GetShapeInput()
        {
            // Converted to the outer cladding input through PeldatroAutoMapper.
            return PeldatroAutoMapper.MapTo<OuterCladdingInputDTO>(this);
        }
    }
}
