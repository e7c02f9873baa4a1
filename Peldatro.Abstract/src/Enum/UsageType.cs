namespace Peldatro.Abstract.Enum
{
    /// <summary>
    /// Values are distinct bits, so a setting can hold several usages at once, e.g. 1 | 4 = 5.
    /// </summary>
    public enum UsageType
    {
      
        /// <summary>
        /// 前端显示
        /// </summary>
        ShownInFront = 1,

        /// <summary>
        /// 参与出图
        /// </summary>
        IncludedInDrawing = 2,


        /// <summary>
        /// 参与生成文档
        /// </summary>
        DenerateDoc = 4
    }
}
