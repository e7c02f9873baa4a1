/*
 * Audit contract: nullable creator id and creation time, both settable.
 */
using System;

namespace Peldatro.Shared.Application.Contracts.Dtos
{
    public interface IBasicAuditInfo
    {
        long? CreateBy { get; set; }

        DateTime? CreateTime { get; set; }
    }
}
