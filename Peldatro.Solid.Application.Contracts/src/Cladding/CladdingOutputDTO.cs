/*
 * Turns a cladding output object back into the input that drives the add-shape command, by mapping
 * it onto a CladdingInputDTO.
 */
using System;

using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Geometry;

namespace Peldatro.Solid.Application.Contracts.Dtos.Cladding
{
    /// <summary>
    /// 面层OutputDTO
    /// </summary>
    [Serializable]
    public class CladdingOutputDTO : CladdingBaseOutputDTO
    {
        /// <summary>
        /// 转化为添加命令参数
        /// </summary>
        /// <returns></returns>
        public override IShapeInput GetShapeInput()
        {
            // The result's fixed members, such as ObjectType, IsSurface and DisplayName, come from
            // CladdingInputDTO itself.
            return this.MapTo<CladdingInputDTO>();
        }
    }
}
