/*
 * Line styles 1 to 3, each with a Chinese label; the value 0 has no member.
 */
namespace Peldatro.Abstract.Enum
{
    public enum LineType
    {
        //中实线
        [Named("实线")]
        Continuous = 1,
        //(点划线)
        [Named("点划线")] 
        DashDot = 2,
        //（虚线)
        [Named("虚线")]
        Hidden = 3
    }
}
