namespace Peldatro.Abstract.Enum
{
    /// <summary>
    /// 标准层类型
    /// </summary>
     public enum TypicalFloorType
    {
        /// <summary>
        /// 中间层
        /// </summary>
        [Named("中间层")]
        Normal = 1,
        /// <summary>
        /// 屋面
        /// </summary>
        [Named("屋面")]
        Roof = 2,
        /// <summary>
        /// 屋顶
        /// </summary>
        [Named("屋顶")]
        Top = 3,

        /// <summary>
        /// 首层
        /// </summary>
        [Named("首层")]
        First = 4,

        /// <summary>
        /// 地下室/基础
        /// </summary>
        [Named("地下室/基础")]
        Basement = 5
    }
}
