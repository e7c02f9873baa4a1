/*
 * Library filter: All at 0, or the public library at 1.
 */
using System;

namespace Peldatro.Abstract.Enum
{
    public enum MaterialLibraryType
    {
        [Named("所有库")]
        All = 0,
        [Named("公共库")]
        PublicLibrary = 1
    }
}
