/*
 * Holds plain data about the current user and request: id, name, account, remote IP, device, role
 * ids and email.
 */
namespace Peldatro.Shared.Application.Contracts;

public class UserContext
{
    public long Id { get; set; }

    public string Name { get; set; }

    public string Account { get; set; }

    public string RemoteIpAddress { get; set; }

    public string Device { get; set; }

    /// <summary>
    /// 用户的角色ID
    /// </summary>
    public long[] RoleIds { get; set; }

    /// <summary>
    /// 邮箱
    /// </summary>
    public string Email { get; set; }
}
