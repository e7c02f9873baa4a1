namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 饰面类型DTO
    /// </summary>
    public class TexturingTypeDTO
    {
        /// <summary>
        /// 饰面类型Id
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 饰面类型
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 中文描述
        /// </summary>
        public string Description { get; set; }
    }
}
