/*
 * Wraps a native img.vector.Selection pointer: the constructor passes the given pointer to
 * Module1.akh and stores the result, gen__get_native_object exposes it, and ReleaseNativeInstance
 * hands it to Module1.akj and nulls the field.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Galsafen.Doc.Drawings
{
    public class Selection : ISelection, IDisposable
    {
        private unsafe img.vector.Selection* m_pNativeInstance;

        public unsafe Selection(IntPtr A_0)
        {
            m_pNativeInstance = global::Module1.akh((img.vector.Selection*)A_0.ToPointer());
            GC.KeepAlive(this);
        }

        ~Selection()
        {
            Dispose(false);
        }

        //! Called on disposal.
        private void Destroy()
        {
            ReleaseNativeInstance();
        }

        //! Releases the native instance.
        private unsafe void ReleaseNativeInstance()
        {
            global::Module1.akj(m_pNativeInstance);
            m_pNativeInstance = null;
            // Keeps the object reachable until the native release has returned.
            GC.KeepAlive(this);
        }

        //! Returns the pointer to the native instance.
        public unsafe IntPtr gen__get_native_object()
        {
            return new IntPtr(m_pNativeInstance);
        }

        public unsafe ulong Size
        {
            get
            {
                ulong size = global::Module1.Selection_Size(m_pNativeInstance);
                GC.KeepAlive(this);
                return size;
            }
        }

        public bool Empty => Size == 0;

        /// <summary>
        /// Both branches end in ReleaseNativeInstance: true arrives from the public Dispose via
        /// Destroy, false from the finalizer, which runs only when Dispose was never called.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                Destroy();
            }
            else
            {
                ReleaseNativeInstance();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
