using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.User.Application.Contracts.Dtos
{
    public class CategoryCreationDto
    {
        /// <summary>
        /// 分类名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 分类编码
        /// </summary>
        public string CategoryCode { get; set; }

        /// <summary>
        /// 分类描述
        /// </summary>
        public string Description { get; set; }
    }

    public class CategoryUpdationDto : CategoryCreationDto
    {
        /// <summary>
        /// 序号
        /// </summary>
        public long Id { get; set; }
    }
}
