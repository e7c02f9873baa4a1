/*
 * Drawing file kinds; Unknown is 0 and so the default value.
 */
namespace Peldatro.Abstract.Enum
{
    /// <summary>
    /// 图纸文件类型
    /// </summary>
    public enum DrawingFileType
    {
        Unknown = 0,
        File3dm = 1,
    }
}
