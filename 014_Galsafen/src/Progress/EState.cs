/*
 * Lists progress states numbered 0 (Running) through 7 (Failed) in declaration order.
 */
namespace Galsafen.Progress
{
    public enum EState
    {
        Running,
        Indeterminate,
        Paused,
        Resumed,
        Canceling,
        Canceled,
        Completed,
        Failed
    }
}
