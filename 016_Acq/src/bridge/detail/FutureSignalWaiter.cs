/*
 * The rest of FutureSignalWaiter: it copies the native future, asks to be signalled when the future is
 * ready, then sets the task through the set-result delegate and releases its copy. Pending waiters
 * stay referenced until their future has signalled.
 */
namespace bridge.detail
{
    internal partial class FutureSignalWaiter
    {
        private static readonly System.Collections.Generic.HashSet<FutureSignalWaiter> s_pending = new System.Collections.Generic.HashSet<FutureSignalWaiter>();

        public unsafe FutureSignalWaiter(galsafen.concurrency.FocusMapDensityFuture* future, bridge.SetResultDelegates.Type setResult)
        {
            this.completionSource_ = new System.Threading.Tasks.TaskCompletionSource<bool>();
            this.setResultFn_ = setResult;
            this.future_ = (galsafen.concurrency.FocusMapDensityFuture*)global::Module1.New(208UL);
            galsafen.concurrency.FocusMapDensityFuture.op_Assign(this.future_, future);
            this.signalDelegate_ = this.OnSignal;
            lock (s_pending) s_pending.Add(this);
            this.link_ = global::Module1.FutureThen(this.future_, System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(this.signalDelegate_));
        }

        private unsafe void OnSignal()
        {
            this.setResultFn_(this.completionSource_, this.future_);
            this.Dispose();
        }

        private unsafe void Dispose_nativeptr()
        {
            lock (s_pending) s_pending.Remove(this);
            global::Module1.Disconnect(this.link_);
            this.link_ = null;
            if (this.future_ != null)
            {
                galsafen.concurrency.FocusMapDensityFuture.op_Destructor(this.future_);
                global::Module1.delete(this.future_, 208UL);
                this.future_ = null;
            }
        }
    }
}
