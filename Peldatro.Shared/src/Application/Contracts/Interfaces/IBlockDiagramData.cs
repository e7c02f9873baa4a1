/*
 * Contract for block diagram data: settable integer width and height.
 */
namespace Peldatro.Shared.Application.Contracts.Interfaces
{
    /// <summary>
    /// 户型图数据接口
    /// </summary>
    public interface IBlockDiagramData
    {
        int Width { get; set; }
        int Height { get; set; }

    }
}
