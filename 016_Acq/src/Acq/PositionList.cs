/*
 * Wraps one native position-list object for managed callers and exposes its stage objects,
 * selection and edit-lock flag as observables. The constructor takes a counted reference on the
 * native block and either reuses a signal handler the native registry returns for it or creates
 * one. The handler and the reference are cleared together on release. The static typemap helpers
 * convert between a raw pointer and this wrapper in each direction, and unwrapping also connects
 * the signal handler to the native root. Release runs from Dispose or, if Dispose was never
 * called, from the finalizer.
 */
namespace Acq
{
    using System;
    using System.Runtime;
    using System.Runtime.InteropServices;


    
    
    public class PositionList : global::Acq.IPositionList, global::System.IDisposable
    {
        
        /// <summary>
        /// Counted reference to the native block, taken in the constructor and dropped in
        /// __ReleaseNativeInstance; null after release.
        /// </summary>
        private unsafe global::NativeLayouts.NativeBlock46* m_spNativeInstance;
        /// <summary>
        /// Source of all three observables below; it may come from the native registry rather than
        /// be created here.
        /// </summary>
        private global::Acq.PositionList_SignalHandler m_signalHandler;
        
        ///<summary>Constructor for Acq.PositionList.</summary>
        ///<param name='A_0'>The native instance to wrap.</param>
        public unsafe PositionList(global::NativeLayouts.NativeBlock46* A_0)
        {
            this.m_spNativeInstance = global::NativeBridge.@__ReferenceUnmanagedInstance(A_0);
            bridge.NativeSignalHandlerProvider* tempProvider = bridge.NativePositionListRegistry.Get();
            // The registry lookup uses the caller's pointer A_0; when it yields no handler, one is
            // built over the referenced instance instead.
            this.m_signalHandler = ((global::Acq.PositionList_SignalHandler)(global::NativeBridge.@__MMRegisterNativeSignalHandlerObject(tempProvider, A_0)));
            if ((this.m_signalHandler == null))
            {
                this.m_signalHandler = new global::Acq.PositionList_SignalHandler(this.m_spNativeInstance);
            }
            // Keeps this wrapper reachable until the native calls above finish, so the finalizer
            // cannot release the block while the constructor is still running.
            global::System.GC.KeepAlive(this);
        }
        
        ///<summary>Finalizer.</summary>
        ~PositionList()
        {
            this.@__ReleaseNativeInstance();
        }
        #region Runtime Helpers
        private unsafe void @__ReleaseNativeInstance()
        {
            // Clears the handler first, then drops the native reference and nulls the pointer;
            // reading any observable property afterwards throws, because m_signalHandler is null.
            this.m_signalHandler = null;
            global::NativeBridge.@__UnreferenceUnmanagedInstance(this.m_spNativeInstance);
            this.m_spNativeInstance = null;
            global::System.GC.KeepAlive(this);
        }
        
        ///<summary>Wraps the native instance into an Acq.PositionList.</summary>
        ///<param name='A_0'>The native instance.</param>
        ///<returns>A managed Acq.PositionList instance.</returns>
        public static unsafe global::Acq.IPositionList typemap__GetWrapper(global::System.IntPtr A_0)
        {
            global::NativeLayouts.NativeBlock46* tmpWrappedObject = ((global::NativeLayouts.NativeBlock46*)(A_0.ToPointer()));
            // Reads the first 64-bit word of the native block; zero means there is no object to
            // wrap, so null is returned. GetWrapper and Wrap both apply this test and differ only
            // in the bridge call they make.
            if (((*((long*)(tmpWrappedObject))) != 0))
            {
                return global::NativeBridge.@__OpenUI_mmgeometry_PositionList_02((bridge.PositionListWrapperFactory.Get()), tmpWrappedObject);
            }
            return null;
        }
        
        ///<summary>Wraps the native instance into an Acq.PositionList.</summary>
        ///<param name='A_0'>The native instance.</param>
        ///<returns>A managed Acq.PositionList instance.</returns>
        public static unsafe global::Acq.IPositionList typemap__Wrap(global::System.IntPtr A_0)
        {
            global::NativeLayouts.NativeBlock46* tmpWrappedObject = ((global::NativeLayouts.NativeBlock46*)(A_0.ToPointer()));
            if (((*((long*)(tmpWrappedObject))) != 0))
            {
                return global::NativeBridge.@__MMAllocateWrapper_mmgeometry_PositionList_02((bridge.PositionListWrapperFactory.Get()), tmpWrappedObject);
            }
            return null;
        }
        
        ///<summary>Unwraps the native instance of an Acq.PositionList.</summary>
        ///<param name='A_0'>The instance of Acq.PositionList.</param>
        ///<param name='A_1'>The native instance.</param>
        public static unsafe void typemap__Unwrap(global::Acq.IPositionList A_0, global::System.IntPtr A_1)
        {
            // Explicit cast: a null argument skips all work, while an IPositionList that is not a
            // PositionList throws InvalidCastException.
            global::Acq.PositionList tmpWrapper = ((global::Acq.PositionList)(A_0));
            if ((tmpWrapper != null))
            {
                // Writes this wrapper's native reference into the block at A_1 before the signal
                // handler is connected.
                global::NativeBridge.@__ReferenceUnmanagedReturnWrapper(((global::NativeLayouts.NativeBlock46*)(A_1.ToPointer())), tmpWrapper.m_spNativeInstance);
                tmpWrapper.bridge__PassIntoNativeCode();
            }
        }
        #endregion
        
        #region Class Methods
        #region Properties

        public virtual global::System.IObservable<global::System.Collections.Generic.IReadOnlyList<global::Acq.IStageObject>> StageObjects
        {
            get
            {
                    // Every read builds a new adapter around m_signalHandler.Subscribe, so two
                    // reads never return the same object; Selection and EditionDisabled follow the
                    // same pattern.
                    return new bridge.ObservablePropertyAdapter<global::System.Collections.Generic.IReadOnlyList<global::Acq.IStageObject>>(this.m_signalHandler.Subscribe);
            }
        }


        public virtual global::System.IObservable<global::System.Collections.Generic.IReadOnlyList<int>> Selection
        {
            get
            {
                    return new bridge.ObservablePropertyAdapter<global::System.Collections.Generic.IReadOnlyList<int>>(this.m_signalHandler.Subscribe);
            }
        }


        public virtual global::System.IObservable<bool> EditionDisabled
        {
            get
            {
                    return new bridge.ObservablePropertyAdapter<bool>(this.m_signalHandler.Subscribe);
            }
        }



		#endregion

        /// <summary>Converts a stage object to another type; the task faults when the engine refuses.</summary>
        public virtual unsafe global::System.Threading.Tasks.Task ConvertObjectTo(int id, global::Galsafen.Acquisition.StageObjectType type)
        {
            switch (global::Module1.ConvertObjectTo(this.m_spNativeInstance, id, (int)type))
            {
                case 0: return global::System.Threading.Tasks.Task.CompletedTask;
                case 2: return global::System.Threading.Tasks.Task.FromException(new global::System.InvalidOperationException("The position list is locked for edition."));
                default: return global::System.Threading.Tasks.Task.FromException(new global::System.ArgumentException("No stage object has the id " + id + ".", nameof(id)));
            }
        }

        public virtual unsafe void SetMustAcquire(global::System.Collections.Generic.IReadOnlyList<int> ids, bool mustAcquire)
        {
            int[] array = global::System.Linq.Enumerable.ToArray(ids);
            global::Module1.SetMustAcquire(this.m_spNativeInstance, array, array.Length, mustAcquire ? 1 : 0);
        }
        #endregion
        #region IBridgeWrapper Members

        /// <summary>Connects the signal handler to the native world.</summary>
        protected virtual void bridge__PassIntoNativeCode()
        {
            // Reached from typemap__Unwrap once the native reference has been handed out.
            this.m_signalHandler.ConnectInstanceToRoot();
        }
        
        #endregion
        #region IDisposable Members
        #pragma warning disable 1591

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
        {
            // The explicit path and the finalizer path release the same way.
            if (A_0)
            {
                this.@__ReleaseNativeInstance();
            }
            else
            {
                this.@__ReleaseNativeInstance();
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            // The release has already run, so the finalizer must not run it a second time.
            global::System.GC.SuppressFinalize(this);
        }

        #pragma warning restore 1591
        #endregion
    }
}
