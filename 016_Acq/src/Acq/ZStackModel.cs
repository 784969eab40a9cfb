/*
 * Wraps a native image-stack model object for managed code. The constructor keeps its own
 * smart-pointer copy of the native instance and takes the signal handler already registered for
 * that instance, creating one only if none exists. The PropertyChanged event forwards
 * subscriptions to that handler. The static typemap methods turn a native pointer into a managed
 * wrapper and copy a wrapper's smart pointer back into native storage. Dispose drops the handler
 * and deletes the smart pointer, so the instance must not be used afterwards.
 */
namespace Acq
{
    public class ZStackModel : global::Acq.IZStackModel, global::System.IDisposable
    {
        /// <summary>
        /// Smart-pointer copy owned by this wrapper; it is deleted and set to null only in
        /// __CloseObjectInstance.
        /// </summary>
        unsafe private global::NativeLayouts.NativeBlock52* m_spNativeInstance;
        private global::Acq.ZStackModel_SignalHandler m_signalHandler;
        public unsafe ZStackModel(global::NativeLayouts.NativeBlock52* A_0)
        {
            this.m_spNativeInstance = global::NativeBridgeFunctions.Get_SmartPointer(A_0);
            global::bridge.NativeBridgeContext* m_signalCallback_WP = global::bridge.BridgeContextHolder.Get();
            // A handler found in the signal database for A_0 is reused, so subscribers share one
            // event source for that native instance.
            this.m_signalHandler = global::NativeBridgeFunctions.FindInSignalDatabase(m_signalCallback_WP, A_0);
            if ((this.m_signalHandler == null))
            {
                this.m_signalHandler = new global::Acq.ZStackModel_SignalHandler(this.m_spNativeInstance);
            }
            global::System.GC.KeepAlive(this);
        }

        // Closes the object and releases all resources it holds
        unsafe private void __CloseObjectInstance()
        {
            this.m_signalHandler = null;
            // The pointer is deleted and then nulled, so the field never keeps a freed address.
            global::NativeBridgeFunctions.Delete_SmartPointer(this.m_spNativeInstance);
            this.m_spNativeInstance = ((global::NativeLayouts.NativeBlock52*)(0));
            global::System.GC.KeepAlive(this);
        }

        // Signal PropertyChanged
        public virtual event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Subscriptions live on the handler, not on this wrapper.
                this.m_signalHandler.PropertyChanged += value;
            }
            remove
            {
                this.m_signalHandler.PropertyChanged -= value;
            }
        }

        public virtual void raise_PropertyChanged(global::System.Object __unnamed000, global::System.ComponentModel.PropertyChangedEventArgs param)
        {
        }

        public static unsafe global::Acq.IZStackModel typemap__GetWrapper(global::System.IntPtr A_0)
        {
            global::NativeLayouts.NativeBlock52* native = ((global::NativeLayouts.NativeBlock52*)(A_0.ToPointer()));
            // A zero first 8-byte word marks an empty native slot, which maps to null without
            // calling the factory.
            bool cond = (((*((long*)(native))) != 0));
            return (cond ? (global::NativeBridgeFunctions.GetWrapper(global::bridge.BridgeWrapperFactory.Get(), native)) : (null));
        }

        public static unsafe global::Acq.IZStackModel typemap__Wrap(global::System.IntPtr A_0)
        {
            global::NativeLayouts.NativeBlock52* native = ((global::NativeLayouts.NativeBlock52*)(A_0.ToPointer()));
            bool cond = (((*((long*)(native))) != 0));
            return (cond ? (global::NativeBridgeFunctions.Wrap(global::bridge.BridgeWrapperFactory.Get(), native)) : (null));
        }

        public static unsafe void typemap__Unwrap(global::Acq.IZStackModel A_0, global::System.IntPtr A_1)
        {
            // Any other IZStackModel implementation makes this cast throw, while a null A_0 leaves
            // the native slot untouched.
            global::Acq.ZStackModel wrapper = ((global::Acq.ZStackModel)(A_0));
            if ((wrapper != null))
            {
                global::NativeBridgeFunctions.AssignSmartPointer(((global::NativeLayouts.NativeBlock52*)(A_1.ToPointer())), wrapper.m_spNativeInstance);
                wrapper.bridge__PassIntoNativeCode();
            }
        }

        // Invoked when an C# instance is passed into native code
        protected virtual void bridge__PassIntoNativeCode()
        {
            this.m_signalHandler.ConnectInstanceToRoot();
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose(bool A_0)
        {
            // Both branches run the same close, so the native pointer is released whichever way
            // Dispose is called.
            if (A_0)
            {
                this.__CloseObjectInstance();
                return;
            }
            this.__CloseObjectInstance();
        }

        public void Dispose()
        {
            this.Dispose(true);
            global::System.GC.SuppressFinalize(this);
        }
    }
}
