using System;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 简版的工程信息
    /// </summary>
    [Serializable]
    public class SimpleProjDto
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Tips { get; set; }
    }
}
