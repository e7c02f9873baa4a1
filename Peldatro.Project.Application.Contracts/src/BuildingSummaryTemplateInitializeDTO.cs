/*
 * Input to InitBuildingSummaryTemplateAsync, naming the building category and building type whose
 * material summary template is initialized.
 */
namespace Peldatro.Project.Application.Contracts.Dtos
{
    public class BuildingSummaryTemplateInitializeDTO
    {
        /// <summary>
        /// 建筑分类Id
        /// </summary>
        public long BuildingCategoryId { get; set; }

        /// <summary>
        /// 建筑类型Id
        /// </summary>
        public long BuildingTypeId { get; set; }
    }
}
