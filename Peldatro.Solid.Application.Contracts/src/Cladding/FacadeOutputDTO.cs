using Peldatro.Abstract;
using Peldatro.Common;

namespace Peldatro.Solid.Application.Contracts.Dtos.Cladding
{
    /// <summary>
    /// 外立面各个版本的面
    /// </summary>
    public class FacadeOutputDTO : CladdingBaseOutputDTO
    {
        public bool Apply { get; set; }
        public int Number { get; set; }
        /// <summary>
        /// Number 3 gives the label "版本3".
        /// </summary>
        public string Version => $"版本{Number}";
        public override IShapeInput GetShapeInput()
        {
            // Converted to the facade input type through PeldatroAutoMapper.
            return PeldatroAutoMapper.MapTo<FacadeInputDTO>(this);
        }
    }
}
