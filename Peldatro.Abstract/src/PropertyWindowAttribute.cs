/*
 * Adds nothing to FieldBaseAttribute and marks a member with only the shared settings.
 */
using Peldatro.Abstract.Enum;

namespace Peldatro.Abstract
{
    public class PropertyWindowAttribute : FieldBaseAttribute
    {
    }
}
