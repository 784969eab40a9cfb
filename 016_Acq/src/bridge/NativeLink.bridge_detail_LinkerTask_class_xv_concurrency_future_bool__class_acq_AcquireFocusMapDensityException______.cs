/*
 * A delegate type that takes a completion source and a pointer to a native focus-map density
 * future, so the task's result can be set from that future.
 */
namespace bridge
{
    #nullable disable
    internal class SetResultDelegates
    {
        public unsafe delegate void Type(
          System.Threading.Tasks.TaskCompletionSource<bool> A_0,
          galsafen.concurrency.FocusMapDensityFuture* A_1);
    }
}
