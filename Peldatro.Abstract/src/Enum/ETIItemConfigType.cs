/*
 * Two item configuration kinds, Expression and Special; the value 0 has no member.
 */
namespace Peldatro.Abstract.Enum
{
    public enum ETIItemConfigType
    {
        Expression = 1,
        Special = 2
    }
}
