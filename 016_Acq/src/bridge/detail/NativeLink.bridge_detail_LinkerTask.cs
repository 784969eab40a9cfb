/*
 * Exposes a native focus-map density future as a Task. It holds a completion source, the future
 * pointer, the signal and set-result delegates, and native lifetime and link pointers. Callers
 * wait on Task(), which ends only once the completion source is set. Both Dispose paths call
 * Dispose_nativeptr.
 */
namespace bridge.detail
{
    #nullable disable
    internal partial class FutureSignalWaiter : System.IDisposable
    {
        private System.Threading.Tasks.TaskCompletionSource<bool> completionSource_;
        private unsafe galsafen.concurrency.FocusMapDensityFuture* future_;
        private FutureSignalWaiter.SignalDelegate signalDelegate_;
        private bridge.SetResultDelegates.Type setResultFn_;
        private unsafe LifeTimeController* lifeTimeController_;
        private unsafe xv.signal.CLink* link_;

        public System.Threading.Tasks.Task Task()
        {
            // The same Task is returned on every call, typed as non-generic, so callers can await
            // completion without reading the bool result.
            return (System.Threading.Tasks.Task)this.completionSource_.Task;
        }

        private void RequestDestructor()
        {
            Dispose_nativeptr();
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
                Dispose_nativeptr();
            else
            {
                Dispose_nativeptr();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // After an explicit dispose, the runtime is told not to finalize this object.
            global::System.GC.SuppressFinalize(this);
        }

        private delegate void SignalDelegate();
    }
}
