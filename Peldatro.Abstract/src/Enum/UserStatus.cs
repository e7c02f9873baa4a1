/*
 * User states Normal, Suspend and BlockUp, numbered 1 to 3, each tagged with Named.
 */
namespace Peldatro.Abstract.Enum
{
    /// <summary>
    /// 用户状态
    /// </summary>
    public enum UserStatus
    {
        [Named("正常")]
        Normal = 1,

        [Named("暂停使用")]
        Suspend = 2,

        [Named("停用")]
        BlockUp = 3,
    }
}
