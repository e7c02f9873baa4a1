/*
 * SignalR retry policies for the sketch and solid connections. On each retry, the policy
 * disconnects its client, clears that client's init flag and asks for an immediate retry.
 */
namespace Peldatro.Plugin.Graphics;

internal class SketchRetryPolicy : IRetryPolicy
{
    public TimeSpan? NextRetryDelay(RetryContext retryContext)
    {
        Workspace.Instance.SketchClient.Disconnect();
        Workspace.Instance.InitSketchSocket = false;
        // Only the sketch policy also sets LastWallCommitResult back to true.
        Workspace.Instance.LastWallCommitResult = true;
        return TimeSpan.Zero;
    }
}

internal class SolidRetryPolicy : IRetryPolicy
{
    public TimeSpan? NextRetryDelay(RetryContext retryContext)
    {
        Workspace.Instance.SolidClient.Disconnect();
        Workspace.Instance.InitSolidSocket = false;
        return TimeSpan.Zero;
    }
}
