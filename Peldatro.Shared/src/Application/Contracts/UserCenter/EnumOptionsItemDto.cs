/*
 * Describes one selectable option by key, integer value and display name.
 */
namespace Peldatro.Shared.Application.Contracts.UserCenter;

public class EnumOptionsItemDto
{
    public string Key { get; set; }

    public int Value { get; set; }

    public string Name { get; set; }
}
