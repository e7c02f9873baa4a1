namespace Peldatro.Shared.Enum
{
    /// <summary>
    /// 项目角色
    /// </summary>
    public enum ProjectCharactor
    {
        /// <summary>
        /// 设计负责人
        /// </summary>
        DesignLeader = 1,
        /// <summary>
        /// 设计项目经理
        /// </summary>
        DesignPM=2,
        /// <summary>
        /// 审定人——建筑
        /// </summary>
        AuditorArchitecture=11,
        /// <summary>
        /// 审定人——结构
        /// </summary>
        AuditorStructure=12,
        /// <summary>
        /// 审核人——建筑
        /// </summary>
        AuthorizerArchitecture=21,
        /// <summary>
        /// 审核人——结构
        /// </summary>
        AuthorizerStructure=22,
        /// <summary>
        /// 专业负责人——建筑
        /// </summary>
        LeaderArchitecture=31,
        /// <summary>
        /// 专业负责人——结构
        /// </summary>
        LeaderStructure=32,
        /// <summary>
        /// 专业负责人——给排水
        /// </summary>
        LeaderDrainage = 33,
        /// <summary>
        /// 专业负责人——强电
        /// </summary>
        LeaderStrong = 34,
        /// <summary>
        /// 专业负责人——弱电
        /// </summary>
        LeaderWeek = 35,
        /// <summary>
        /// 专业负责人——暖通
        /// </summary>
        LeaderHvac = 36,

        /// <summary>
        /// 设计员——建筑
        /// </summary>
        DesignerArchitecture=41,
        /// <summary>
        /// 设计员——结构
        /// </summary>
        DesignerStructure=42,
        /// <summary>
        /// 设计员——给排水
        /// </summary>
        DesignerDrainage = 43,
        /// <summary>
        /// 设计员——强电
        /// </summary>
        DesignerStrong = 44,
        /// <summary>
        /// 设计员——弱电
        /// </summary>
        DesignerWeek = 45,
        /// <summary>
        /// 设计员——暖通
        /// </summary>
        DesignerHvac = 46,
        /// <summary>
        /// 校对人——建筑
        /// </summary>
        ProofreaderArchitecture=51,
        /// <summary>
        /// 校对人——结构
        /// </summary>
        ProofreaderStructure=52,
    }
}
