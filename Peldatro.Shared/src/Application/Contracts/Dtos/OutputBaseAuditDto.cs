/*
 * Abstract output base combining the inherited Id with nullable creator and creation-time audit
 * fields.
 */
using System;

namespace Peldatro.Shared.Application.Contracts.Dtos
{
    [Serializable]
    public abstract class OutputBaseAuditDto : OutputDto, IBasicAuditInfo
    {
        public virtual long? CreateBy { get; set; }
        public virtual DateTime? CreateTime { get; set; }
    }
}
