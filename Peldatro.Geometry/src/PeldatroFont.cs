/*
 * Shared font name and four text-height presets, from 1.5 to 5, as constants.
 */
namespace Peldatro.Geometry
{
	public class PeldatroFont
    {
        public PeldatroFont()
        {

        }
        public const string Font = "微软雅黑";

        public const double XSmall = 1.5;

        public const double Small = 2.5;

        public const double Medium = 3.5;

        public const double Large = 5;
    }
}
