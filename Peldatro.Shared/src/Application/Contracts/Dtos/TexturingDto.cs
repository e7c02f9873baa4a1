/*
 * Adds a texture type id, serial number and file URL, plus the creator and creation time, to the
 * base texture record.
 */
using System;

namespace Peldatro.Shared.Application.Contracts.Dtos
{
    public class TexturingDto : TexturingBaseDto
    {
        public long TexturingTypeId { get; set; }

        public string SerialNumber { get; set; }

        public string FileUrl { get; set; }

        public long CreateBy { get; set; }

        public DateTime CreateTime { get; set; }
    }
}
