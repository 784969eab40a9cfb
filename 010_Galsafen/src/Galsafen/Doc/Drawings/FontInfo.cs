/*
 * Wraps a native doc.drawings.FontInfo pointer: the constructor passes the given pointer to
 * Module1.ahv and stores what it returns, and disposal or finalization passes that pointer to
 * Module1.ahx and nulls the field.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Galsafen.Doc.Drawings
{
    public class FontInfo : IFontInfo, IDisposable
    {
        private unsafe doc.drawings.FontInfo* m_pNativeInstance;

        public unsafe FontInfo(IntPtr A_0)
        {
            m_pNativeInstance = global::Module1.ahv((doc.drawings.FontInfo*)A_0.ToPointer());
            GC.KeepAlive(this);
        }

        ~FontInfo()
        {
            Dispose(false);
        }

        //! Releases the native instance.
        private unsafe void ReleaseNativeInstance()
        {
            global::Module1.ahx(m_pNativeInstance);
            m_pNativeInstance = null;
            // Called after the null assignment so the object stays reachable through the whole
            // native release.
            GC.KeepAlive(this);
        }

        //! Returns the pointer to the native instance.
        public unsafe IntPtr gen__get_native_object()
        {
            return new IntPtr(m_pNativeInstance);
        }

        public unsafe string Name
        {
            get
            {
                string name = Marshal.PtrToStringAnsi(global::Module1.FontInfo_Name(m_pNativeInstance));
                GC.KeepAlive(this);
                return name;
            }
        }

        public unsafe FontType Type
        {
            get
            {
                FontType type = (FontType)global::Module1.FontInfo_Type(m_pNativeInstance);
                GC.KeepAlive(this);
                return type;
            }
        }

        //! The TrueType flavour, or null for raster and device fonts.
        public unsafe TrueType? TrueType
        {
            get
            {
                int trueType = global::Module1.FontInfo_TrueType(m_pNativeInstance);
                GC.KeepAlive(this);
                return trueType < 0 ? (TrueType?)null : (TrueType)trueType;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            // Ignores the flag, so managed disposal and finalization take the identical release
            // path.
            ReleaseNativeInstance();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
