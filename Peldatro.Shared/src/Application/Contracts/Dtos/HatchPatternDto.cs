/*
 * Adds a serial number, pattern content, and the creator with creation time to the base hatch
 * pattern record.
 */
using System;

namespace Peldatro.Shared.Application.Contracts.Dtos
{
    public class HatchPatternDto : HatchPatternBaseDto
    {
        public string SerialNumber { get; set; }

        public string Content { get; set; }

        public long CreateBy { get; set; }

        public DateTime CreateTime { get; set; }
    }
}
