/*
 * Abstract, serializable root of output records, holding only a virtual Id.
 */
using System;

namespace Peldatro.Shared.Application.Contracts.Dtos
{
    [Serializable]
    public abstract class OutputDto : IOutputDto
    {
        public virtual long Id { get; set; }
    }
}
