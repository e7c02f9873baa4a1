namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// Id和名称
    /// </summary>
    public class IdAndNameDto
    {
        /// <summary>
        /// Id
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
    }
}
