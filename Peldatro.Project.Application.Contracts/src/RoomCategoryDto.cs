namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// Functional room category, tied to one building category and one building type. The names are
    /// resolved for display.
    /// </summary>
    public class RoomCategoryDto
    {
        /// <summary>
        /// Id
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 建筑分类Id
        /// </summary>
        public long BuildingCategoryId { get; set; }

        /// <summary>
        /// 建筑分类名称
        /// </summary>
        public string BuildingCategoryName { get; set; }

        /// <summary>
        /// 建筑类型Id
        /// </summary>
        public long BuildingTypeId { get; set; }

        /// <summary>
        /// 建筑类型名称
        /// </summary>
        public string BuildingTypeName { get; set; }
    }
}
