/*
 * Sheet set kinds for architectural or structural construction documents, stored as 1 and 2.
 */
using System;

namespace Peldatro.Abstract.Enum
{
    public enum SheetSetType
    {
        [Named("建筑施工图")]
        ArchCDSheetSet = 1,
        [Named("结构施工图")]
        StruCDSheetSet = 2
    }
}
