using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// One row of a room measures table. It holds the area coefficient, the levels and live load,
    /// and the Id and name pairs for the masonry, wall, ceiling and floor materials. FinishLevel
    /// and StructureLevel are nullable, so null means not set, while the material Ids are
    /// non-nullable, so 0 stands for none.
    /// </summary>
    public class RoomTypeDto
    {
        /// <summary>
        /// Id
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 功能房间Id 
        /// </summary>
        public long RoomCategoryId { get; set; }
        /// <summary>
        /// 功能房间名称 
        /// </summary>
        public string RoomCategoryName { get; set; }

        /// <summary>
        /// 测算表ID
        /// </summary>
        public long RoomMeasuresTableId { get; set; }

        /// <summary>
        /// 工程ID 
        /// </summary>
        public long ProjectId { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 是否虚空状态
        /// </summary>
        public bool IsVoid { get; set; }

        /// <summary>
        /// 装修标准
        /// </summary>
        public int? FinishLevel { get; set; }

        /// <summary>
        /// 建筑标准
        /// </summary>
        public int? StructureLevel { get; set; }

        /// <summary>
        /// 系数 
        /// </summary>
        public double AreaCoefficient { get; set; }

        /// <summary>
        /// 砖石特征材料ID
        /// </summary>
        public long MasonryMaterialId { get; set; }

        /// <summary>
        /// 砖石特征材料 
        /// </summary>
        public string MasonryMaterialName { get; set; }

        /// <summary>
        /// 墙面饰面主材ID 
        /// </summary>
        public long WallCladdingMaterialId { get; set; }

        /// <summary>
        /// 墙面饰面主材 
        /// </summary>
        public string WallCladdingMaterialName { get; set; }

        /// <summary>
        /// 顶棚饰面特征材料ID
        /// </summary>
        public long CeilingMaterialId { get; set; }

        /// <summary>
        /// 顶棚饰面特征材料
        /// </summary>
        public string CeilingMaterialName { get; set; }

        /// <summary>
        /// 地面饰面特征材料ID
        /// </summary>
        public long FlooringMaterialId { get; set; }

        /// <summary>
        /// 地面饰面特征材料
        /// </summary>
        public string FlooringMaterialName { get; set; }

        /// <summary>
        /// 楼层活载 
        /// </summary>
        public double LivingLoad { get; set; }
    }
}
