/*
 * Holds a vertical camera's output, adding the lower and upper view frame heights to the shared
 * camera output fields.
 */
using Peldatro.Abstract;
using Peldatro.Common;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    /// <summary>
    /// 相机输出信息
    /// </summary>
    public class VerticalCameraOutputDTO : DrawingCameraOutputDTO
    {
        /// <summary>
        /// 视野下框高度
        /// </summary>
        public int DownwardHeight { get; set; }
        /// <summary>
        /// 视野上框高度
        /// </summary>
        public int UpwardHeight { get; set; }
        /// <summary>
        /// Builds the editable input form of this camera by mapping this object to a
        /// VerticalCameraInputDTO through PeldatroAutoMapper.
        /// </summary>
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<VerticalCameraOutputDTO, VerticalCameraInputDTO>(this);
        }
    }
}
