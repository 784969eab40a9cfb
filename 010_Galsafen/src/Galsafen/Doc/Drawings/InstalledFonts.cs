/*
 * Wraps a native pointer obtained through Module1.aiu and converts between native and managed form
 * for marshalling. GetWrapper and Wrap both pass the shared fonts context from
 * bridge.FontsContextHolder and the native pointer to Module1, while Unwrap passes the wrapper's
 * pointer to Module1.aij with the caller's target and then runs the bridge__PassIntoNativeCode
 * hook. Disposal hands the pointer to Module1.aiw.
 */
using System;
using System.Collections.Generic;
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
                return global::Module1.GetInstalledFontsWrapper(bridge.FontsContextHolder.Get(), nativeFonts);
            }
            return null;
        }

        public static unsafe IInstalledFonts typemap__Wrap(IntPtr A_0)
        {
            std.cs* nativeFonts = (std.cs*)A_0.ToPointer();
            if (*(long*)nativeFonts != 0L)
            {
                return global::Module1.WrapInstalledFonts(bridge.FontsContextHolder.Get(), nativeFonts);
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

        public unsafe IReadOnlyList<IFontInfo> Families
        {
            get
            {
                List<IFontInfo> families = new List<IFontInfo>();
                doc.drawings.FontInfo* family;
                while ((family = global::Module1.InstalledFonts_Family(m_spNativeInstance, families.Count)) != null)
                {
                    families.Add(new FontInfo(new IntPtr(family)));
                }
                GC.KeepAlive(this);
                return families;
            }
        }

        //! The sizes a raster family comes in; none for a scalable or unknown family.
        public unsafe IReadOnlyList<ITwips> GetFixedFontSizes(string fontFamily)
        {
            uint* sizes = stackalloc uint[64];
            int count = global::Module1.InstalledFonts_FixedSizes(m_spNativeInstance, fontFamily, sizes, 64);
            List<ITwips> result = new List<ITwips>();
            for (int i = 0; i < count; i++)
            {
                result.Add(new Twips(sizes[i]));
            }
            GC.KeepAlive(this);
            return result;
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
