namespace Peldatro.Abstract.Enum
{
    /// <summary>
    /// 视口类型
    /// </summary>
    public enum ViewPortType
    {
        /// <summary>
        /// 草图
        /// </summary>
        [Named("草图")]
        Sketch = 1,
        /// <summary>
        /// 实体
        /// </summary>
        [Named("实体")]
        Solid = 2,
        /// <summary>
        /// 图纸
        /// </summary>
        [Named("图纸")]
        Documentation = 4,
        /// <summary>
        /// 无
        /// </summary>
        [Named("无")]
        None = 0

    }
}
