/*
 * Wraps a native img.vector.TwipsHandle pointer, either built from a raw unsigned count through
 * Module1.akq or taken from an existing native handle through Module1.aku. Whichever constructor
 * ran, disposal passes the stored pointer to Module1.akv and clears it.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Galsafen.Doc.Drawings
{
    public class Twips : ITwips, IDisposable
    {
        private unsafe img.vector.TwipsHandle* m_pNativeInstance;

        /// <summary>
        /// Passes the unsigned value unchanged to Module1.akq; the uint type rules out negative
        /// counts on the managed side.
        /// </summary>
        public unsafe Twips(uint value)
        {
            m_pNativeInstance = global::Module1.akq(value);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Takes a pointer to an existing native handle; the stored pointer is whatever Module1.aku
        /// returns for it.
        /// </summary>
        public unsafe Twips(IntPtr A_0)
        {
            m_pNativeInstance = global::Module1.aku((img.vector.TwipsHandle*)A_0.ToPointer());
            GC.KeepAlive(this);
        }

        ~Twips()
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
            global::Module1.akv(m_pNativeInstance);
            m_pNativeInstance = null;
            GC.KeepAlive(this);
        }

        //! Returns the pointer to the native instance.
        public unsafe IntPtr gen__get_native_object()
        {
            return new IntPtr(m_pNativeInstance);
        }

        public unsafe uint Value
        {
            get
            {
                uint value = global::Module1.Twips_Value(m_pNativeInstance);
                GC.KeepAlive(this);
                return value;
            }
        }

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
