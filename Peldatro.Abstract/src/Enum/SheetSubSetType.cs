using System;

namespace Peldatro.Abstract.Enum
{
    /// <summary>
    /// The numbers are identities, and the codes in the comments are labels only.
    /// </summary>
    public enum SheetSubSetType
    {
        /* 建筑施工图 - 封面目录 --> A10  */
        [Named("封面/目录")]
        CC = 1,
        /* 建筑施工图 - 设计总说明 --> A20 */
        [Named("技术规程")]
        TM = 2,
        /* 建筑施工图 - 楼层平面图/下沉式地下室平面图/空调外机位平面图 --> A30 */
        [Named("楼层平面")]
        FP = 3,
        /* 砌体平面 --> A35 */
        [Named("砌体平面")]
        MP = 4,

        /* 建筑施工图 - 楼栋立面图 --> A40 */
        [Named("立面")]
        EL = 5,
        /* 建筑施工图 - 剖面图 --> A50 */
        [Named("剖面")]
        SC = 6,
        /* 建筑施工图 - 放大图 --> A60 */
        [Named("放大图")]
        EM = 7,
        /* 建筑施工图 - 墙身节点 --> A80 */
        [Named("墙身节点")]
        DT = 8,
        /* 建筑施工图 - 门窗大样 --> A85 */
        [Named("门窗大样")]
        DW = 9,
        /* 建筑施工图 - 楼梯放大图 --> A98 */
        [Named("楼梯放大图")]
        ES = 10,
        /* 结构施工图/结构平面 --> S20 */
        [Named("结构平面")]
        SP = 11
    }
}
