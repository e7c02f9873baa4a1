/*
 * Keys for building data rows, numbered 1 to 21 in display order and split into titled groups,
 * where each Title member heads the numbers that follow it.
 */
using System;

namespace Peldatro.Abstract.Enum
{
    public enum BuildingDatumKey
    {
        [Named("项目信息")]
        ProjectInfoTitle = 1,
        [Named("项目名称")]
        ProjectName = 2,
        [Named("项目地点")]
        ProjectLocation = 3,
        [Named("项目业主")]
        ProjectOwner = 4,



        /// <summary>
        /// Title of the building basic information group, members 6 to 11.
        /// </summary>
        [Named("楼栋基本信息")]
        BuildingInfoTitle = 5,
        [Named("楼栋名称")]
        BuildingName = 6,
        [Named("楼栋编号")]
        BuildingSerialNumber = 7,
        [Named("建筑类型")]
        BuildingType = 8,
        [Named("设计年限")]
        BuildingDesignLife = 9,
        [Named("建筑楼层")]
        BuildingFloor = 10,
        [Named("建筑高度")]
        BuildingHeight = 11,

        
        /// <summary>
        /// Title of the architecture group, members 13 to 16.
        /// </summary>
        [Named("建筑")]
        ArchitectureTitle = 12,
        [Named("高度等级")]
        ArchitectureHeightGrade = 13,
        [Named("规模等级")]
        ArchitectureScaleGrade = 14,
        [Named("防火等级")]
        ArchitectureFireRating = 15,
        [Named("防水等级")]
        ArchitectureWaterproofGrade = 16,



        /// <summary>
        /// Title of the structure group, members 18 to 21, which close the numbering.
        /// </summary>
        [Named("结构")]
        StructureTitle = 17,
        [Named("结构高度")]
        StructureHeight = 18,
        [Named("抗震设防")]
        StructureSeismicFortification = 19,
        [Named("抗震分组")]
        StructureSeismicGrouping = 20,
        [Named("加速度")]
        StructureAcceleration = 21,
    }
}
