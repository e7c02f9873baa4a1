/*
 * Batch of sheet additions or updates, plus deletions by Id, within one sheet subset.
 */
using System.Collections.Generic;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    public class SheetBatchOperationsDTO
    {
        public long SheetSubSetId { get; set; }
        public List<SheetOperationDTO> AddsOrUpdates { get; set; }
        public List<long> DeleteIds { get; set; }
    }
}
