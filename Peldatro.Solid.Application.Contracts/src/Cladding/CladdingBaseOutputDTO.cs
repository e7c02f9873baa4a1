using Peldatro.Abstract;
using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Solid.Application.Contracts.Dtos.Cladding
{
    /// <summary>
    /// 外部面层输出类
    /// </summary>
    public abstract class CladdingBaseOutputDTO : SolidBaseOutputDto
    {
    }
}
