/*
 * Project output model: audit fields come from OutputBaseAuditDto, and the rest holds the
 * project's owner, name, type, cover image, client and buildings.
 */
using Peldatro.Shared.Application.Contracts.Dtos;
using System;
using System.Collections.Generic;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    [Serializable]
    public class ProjectDto : OutputBaseAuditDto
    {
        /// <summary>
        /// 用户Id
        /// </summary>
        public long UserId { get; set; }

        /// <summary>
        /// 工程名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 编号
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// 备注 
        /// </summary>
        public string Tips { get; set; }

        /// <summary>
        /// 工程类型 
        /// </summary>
        public ProjectType ProjectType { get; set; }
        /// <summary>
        /// Has no setter: every read recomputes it from ProjectType through ToName, so it always
        /// follows the current ProjectType.
        /// </summary>
        public string ProjectTypeName => ProjectType.ToName();

        /// <summary>
        /// 测算表Id 
        /// </summary>
        public long RoomMeasuresTableId { get; set; }

        /// <summary>
        /// 封面图片地址
        /// </summary>
        public string ProjectImgUrl { get; set; }

        /// <summary>
        /// 客户
        /// </summary>
        public string Client { get; set; }
        #region 创建人
        /// <summary>
        /// Display name of the user who created the project.
        /// </summary>
        public string CreatorName { get; set; }
        #endregion
        #region 修改日期
        /// <summary>
        /// Id of the last modifying user; stays null while unset.
        /// </summary>
        public long? ModifyBy { get; set; }
        /// <summary>
        /// Time of the last modification; stays null while unset.
        /// </summary>
        public DateTime? ModifyTime { get; set; }
        #endregion
        /// <summary>
        /// The project's buildings, each a full BuildingDto with its measures tables and project
        /// roles.
        /// </summary>
        public List<BuildingDto> Buildings { get; set; }
    }
}
