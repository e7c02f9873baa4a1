/*
 * Output for an L-shaped desk that holds Length and Width alongside SidePartLength and
 * SidePartWidth. GetShapeInput maps all four into an LShapeDeskInputDto through
 * PeldatroAutoMapper, so the input form can be rebuilt from this output.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input.Furniture;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Output
{
    public class LShapeDeskOutputDto : FurnitureBaseOutputDto
    {
        public int Length { get; set; }
        public int Width { get; set; }
        public int SidePartLength { get; set; }
        public int SidePartWidth { get; set; }
        /// <summary>
        /// 根据输出对象产生相应的输入对象
        /// </summary>
        /// <returns></returns>
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<LShapeDeskOutputDto, LShapeDeskInputDto>(this);
        }
    }
}
