/*
 * Wraps a native doc.drawings.Api pointer for managed callers: the constructor passes the given
 * pointer to Module1.afi and keeps the pointer it returns, which gen__get_native_object exposes
 * until disposal hands it to Module1.afk and nulls it.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Galsafen.Doc.Drawings
{
    public class Api : IApi
    {
        private unsafe doc.drawings.Api* m_pNativeInstance;

        public unsafe Api(IntPtr A_0)
        {
            m_pNativeInstance = global::Module1.afi((doc.drawings.Api*)A_0.ToPointer());
            GC.KeepAlive(this);
        }

        ~Api()
        {
            Dispose(false);
        }

        //! Releases the native instance.
        private unsafe void ReleaseNativeInstance()
        {
            global::Module1.afk(m_pNativeInstance);
            m_pNativeInstance = null;
            GC.KeepAlive(this);
        }

        //! Returns the pointer to the native instance.
        public unsafe IntPtr gen__get_native_object()
        {
            return new IntPtr(m_pNativeInstance);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            ReleaseNativeInstance();
        }

        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from running the release a second time after an explicit
            // Dispose.
            GC.SuppressFinalize(this);
        }
    }
}
