using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Abstract.Enum;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 工程创建DTO
    /// </summary>
    public class ProjectCreationDto : IInputDto
    {
        /// <summary>
        /// 工程名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 编号
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// 工程类型
        /// </summary>
        public ProjectType ProjectType { get; set; }

        /// <summary>
        /// 客户
        /// </summary>
        public string Client { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Tips { get; set; }

        /// <summary>
        /// 封面图片地址
        /// </summary>
        public string ProjectImgUrl { get; set; }
    }
}
