/*
 * Wraps a native pointer obtained through Module1.aiu and converts between native and managed form
 * for marshalling. GetWrapper and Wrap both pass the shared fonts context from
 * bridge.FontsContextHolder and the native pointer to Module1, while Unwrap passes the wrapper's
 * pointer to Module1.aij with the caller's target and then runs the bridge__PassIntoNativeCode
 * hook. Disposal hands the pointer to Module1.aiw.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Galsafen.Doc.Drawings
{
    public class InstalledFonts : IInstalledFonts, IDisposable
    {
        private unsafe std.cs* m_spNativeInstance;

        public unsafe InstalledFonts(std.cs* A_0)
        {
            m_spNativeInstance = global::Module1.aiu(A_0);
            GC.KeepAlive(this);
        }

        ~InstalledFonts()
        {
            Dispose(false);
        }

        //! Releases the native instance.
        private unsafe void ReleaseNativeInstance()
        {
            global::Module1.aiw(m_spNativeInstance);
            m_spNativeInstance = null;
            GC.KeepAlive(this);
        }

        public static unsafe IInstalledFonts typemap__GetWrapper(IntPtr A_0)
        {
            std.cs* nativeFonts = (std.cs*)A_0.ToPointer();
            // Reads the first 64-bit word of the native object; when it is zero the method returns
            // null instead of asking Module1 for a wrapper.
            if (*(long*)nativeFonts != 0L)
            {
                return global::Module1.ain(bridge.FontsContextHolder.Get(), nativeFonts);
            }
            return null;
        }

        public static unsafe IInstalledFonts typemap__Wrap(IntPtr A_0)
        {
            std.cs* nativeFonts = (std.cs*)A_0.ToPointer();
            if (*(long*)nativeFonts != 0L)
            {
                return global::Module1.aim(bridge.FontsContextHolder.Get(), nativeFonts);
            }
            return null;
        }

        public static unsafe void typemap__Unwrap(IInstalledFonts A_0, IntPtr A_1)
        {
            // The cast throws InvalidCastException for any other IInstalledFonts implementation,
            // while a null argument passes the cast and makes the method do nothing.
            InstalledFonts wrapper = (InstalledFonts)A_0;
            if (wrapper != null)
            {
                global::Module1.aij((std.cs*)A_1.ToPointer(), wrapper.m_spNativeInstance);
                wrapper.bridge__PassIntoNativeCode();
            }
        }

        protected virtual void bridge__PassIntoNativeCode()
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            ReleaseNativeInstance();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
