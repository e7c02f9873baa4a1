using System;

namespace Peldatro.Abstract.Enum
{
    public enum DrawingType
    {
        /* 建筑 - 10 00 组, 图纸序号：A10-A19 */
        [Named("封面")]
        Cover = 1,
        [Named("目录")]
        Catalogue = 2,
        [Named("说明")]
        Specification = 3,
        [Named("房间措施表")]
        RoomMaterials = 4,

        /* 建筑 - 20 00 组, 图纸序号：A20-A44 */
        [Named("楼层平面图")]
        FloorPlan = 5,

        /* 结构施工图 - 20 00 组, 图纸序号：S20-S44 */
        [Named("结构平面图")]
        StruFloorPlan = 6,

        /* 建筑 - 25 00 组, 图纸序号：A25-A44 */
        [Named("砌体平面图")]
        MasonryPlan = 7,

        /* 建筑 - 30 00 组, 图纸序号：A30-A49 */
        [Named("立面图")]
        Elevation = 8,

        /* 建筑 - 40 00 组, 图纸序号：A40-A59 */
        [Named("剖面图")]
        Section = 9,

        /* 建筑 - 50 00 组, 图纸序号：A50-A59 */
        [Named("局部放大平面图")]
        EnlargedPlan = 10,
        [Named("局部放大立面图")]
        EnlargedElevation = 11,
        [Named("局部放大剖面图")]
        EnlargedSection = 12,
         
        /* 建筑 - 70 00 组, 图纸序号：A70-A89 */
        [Named("墙身节点")]
        Detail = 13,

        /* 建筑 - 75 00 组, 图纸序号：A75-A85 */
        [Named("门窗大样图")]
        DoorsAndWindows = 14,
        [Named("门窗表")]
        DoorWindowTable = 15,

        /* 建筑 - 90  00 组, 图纸序号：A90-A99 */
        [Named("放大楼梯平面图")]
        EnlargedStairPlan = 16,
        [Named("放大楼梯剖面图")]
        EnlargedStairSection = 17
    }

}
