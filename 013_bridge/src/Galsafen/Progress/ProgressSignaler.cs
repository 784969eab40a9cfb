/*
 * Wraps a native process that the process monitor's signal hands over, as an IProgressSignaler. It
 * owns a shared_ptr copy of the process. ProgressState links each observer to the process's native
 * state signal; Cancel, Pause and Resume ask the native process, which reports the new state.
 */
using System;
using System.Runtime.InteropServices;

namespace Galsafen.Progress
{
    /// <summary>
    /// Holds a shared_ptr copy from Module1.ProgressSignaler_Create and routes every query and
    /// command through it. CanCancel and CanPause call Can with an action code, while Cancel, Pause
    /// and Resume send the matching code through Do. Each read of ProgressState returns a new
    /// adapter; each subscription creates a StateLink connected to the native state signal.
    /// StateLink pins itself with a GCHandle until disposed, and converts every NativeState it
    /// receives into a ProgressState for its observer.
    /// </summary>
    public class ProgressSignaler : IProgressSignaler, IDisposable
    {
        /// <summary>
        /// The same codes are used for querying and for acting: CanCancel and Cancel both use 0.
        /// </summary>
        private const int CancelAction = 0;
        private const int PauseAction = 1;
        private const int ResumeAction = 2;

        /// <summary>
        /// This is set by the constructor and set to null by Dispose.
        /// </summary>
        private unsafe std.NativeBlock16_106* m_spNativeInstance;

        internal unsafe ProgressSignaler(std.NativeBlock16_106* nativeInstance)
        {
            m_spNativeInstance = Module1.ProgressSignaler_Create(nativeInstance);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Every read builds a new adapter, so two reads share no state; each of them subscribes
        /// separately.
        /// </summary>
        public virtual IObservable<ProgressState> ProgressState => new bridge.ObservablePropertyAdapter<ProgressState>(Subscribe);

        public virtual bool CanCancel => Can(CancelAction);

        public virtual bool CanPause => Can(PauseAction);

        public virtual void Cancel() => Do(CancelAction);

        public virtual void Pause() => Do(PauseAction);

        public virtual void Resume() => Do(ResumeAction);

        private unsafe bool Can(int action)
        {
            // A nonzero native result means the action is allowed: 1 gives true, and 0 gives
            // false.
            bool can = Module1.ProgressSignaler_Can(m_spNativeInstance, action) != 0;
            GC.KeepAlive(this);
            return can;
        }

        private unsafe void Do(int action)
        {
            Module1.ProgressSignaler_Do(m_spNativeInstance, action);
            GC.KeepAlive(this);
        }

        private unsafe IDisposable Subscribe(IObserver<ProgressState> observer)
        {
            // Each subscription gets its own StateLink and therefore its own native connection to
            // the states signal.
            IDisposable link = new StateLink(observer, Module1.ProgressSignaler_States(m_spNativeInstance));
            GC.KeepAlive(this);
            return link;
        }

        protected virtual unsafe void Dispose(bool disposing)
        {
            Module1.ProgressSignaler_Destroy(m_spNativeInstance);
            // The field is cleared after destroy, so it no longer holds the freed copy.
            m_spNativeInstance = null;
            GC.KeepAlive(this);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Native layout of a process's progress state as its state signal carries it.</summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct NativeState
        {
            public IntPtr Name;
            public int State;
            public IntPtr Activity;
            public double ElapsedSeconds;
            public double Value;
            public IntPtr AdditionalInfo1;
            public IntPtr AdditionalInfo2;
            public IntPtr AdditionalInfo3;
            public IntPtr AdditionalInfo4;
            public int HasRemainingSeconds;
            public double RemainingSeconds;
        }

        /// <summary>
        /// StateLink passes this delegate to native code, which calls it with a pointer to each new
        /// state.
        /// </summary>
        internal unsafe delegate void StateDelegate(NativeState* state);

        private sealed class StateLink : bridge.SignalLinkBase
        {
            private readonly IObserver<ProgressState> m_observer;
            private readonly StateDelegate m_stateDeleg;
            /// <summary>
            /// This handle keeps the link reachable while only native code refers to its callbacks.
            /// </summary>
            private GCHandle m_self;

            public unsafe StateLink(IObserver<ProgressState> observer, void* states)
            {
                m_observer = observer;
                m_stateDeleg = OnNext;
                m_compDeleg = observer.OnCompleted;
                m_errorDeleg = new Binder(observer.OnError).OnError;
                m_nativeLink = (bridge.al.NativeSignalLink*)Module1.ProgressState_Connect(states, m_stateDeleg, m_compDeleg, m_errorDeleg);
                // The native process holds only the callbacks, so the link keeps itself reachable
                // until it is disposed, as the adapters of the signal handlers are.
                m_self = GCHandle.Alloc(this);
            }

            protected override void Dispose(bool A_0)
            {
                // GCHandle.Free throws on a handle that was already freed, so the check lets
                // Dispose run twice without failing.
                if (m_self.IsAllocated)
                {
                    m_self.Free();
                }
                base.Dispose(A_0);
            }

            private unsafe void OnNext(NativeState* s)
            {
                // RemainingSeconds is used only when HasRemainingSeconds is nonzero: for example,
                // flag 0 with RemainingSeconds 12.5 gives null, and flag 1 gives 12.5.
                m_observer.OnNext(new ProgressState(Module1.String(s->Name), (EState)s->State, Module1.String(s->Activity),
                    s->ElapsedSeconds, s->Value, Module1.String(s->AdditionalInfo1), Module1.String(s->AdditionalInfo2),
                    Module1.String(s->AdditionalInfo3), Module1.String(s->AdditionalInfo4),
                    s->HasRemainingSeconds != 0 ? s->RemainingSeconds : (double?)null));
            }
        }
    }
}
