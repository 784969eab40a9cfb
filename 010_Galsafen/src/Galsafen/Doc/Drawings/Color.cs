/*
 * Wraps a native img.vector.Color pointer obtained through Module1.agg, compares two wrappers by
 * passing both native pointers to Module1.ayv, and hands the pointer to Module1.agh on disposal.
 * Explicit Dispose goes through Destroy and the finalizer goes straight to ReleaseNativeInstance,
 * but both paths end in the same release.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Galsafen.Doc.Drawings
{
    public class Color : IColor, IDisposable
    {
        private unsafe img.vector.Color* m_pNativeInstance;

        public unsafe Color(IntPtr A_0)
        {
            m_pNativeInstance = global::Module1.agg((img.vector.Color*)A_0.ToPointer());
            GC.KeepAlive(this);
        }

        ~Color()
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
            global::Module1.agh(m_pNativeInstance);
            m_pNativeInstance = null;
            GC.KeepAlive(this);
        }

        //! Returns the pointer to the native instance.
        public unsafe IntPtr gen__get_native_object()
        {
            return new IntPtr(m_pNativeInstance);
        }

        public unsafe uint ARGB
        {
            get
            {
                uint argb = global::Module1.Color_ARGB(m_pNativeInstance);
                GC.KeepAlive(this);
                return argb;
            }
        }

        public byte A => (byte)(ARGB >> 24);

        public byte R => (byte)(ARGB >> 16);

        public byte G => (byte)(ARGB >> 8);

        public byte B => (byte)ARGB;

        public bool IsOpaque => A == 255;

        public bool IsFullyTransparent => A == 0;

        [return: MarshalAs(UnmanagedType.U1)]
        public override unsafe bool Equals(object A_0)
        {
            // Requiring the exact same runtime type means a Color never equals an instance of a
            // subclass or of another IColor type; a null argument also yields false.
            if (A_0 != null && A_0.GetType() == GetType())
            {
                Color other = (Color)A_0;
                IntPtr otherPointer = new IntPtr(other.m_pNativeInstance);
                bool equal = global::Module1.ayv(m_pNativeInstance, (img.vector.Color*)otherPointer.ToPointer());
                // Keeps this wrapper reachable until the native comparison returns, so the
                // finalizer cannot release the pointer mid-call.
                GC.KeepAlive(this);
                return equal;
            }
            return false;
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
