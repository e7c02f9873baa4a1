/*
 * Describes one enum option as a key, an integer value and a display name.
 */
namespace Peldatro.User.Application.Contracts.Dtos
{
    public class EnumOptionsItemDto
    {
        public string Key { get; set; }

        public int Value { get; set; }

        public string Name { get; set; }
    }
}
