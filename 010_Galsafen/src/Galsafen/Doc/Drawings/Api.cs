/*
 * Wraps a native doc.drawings.Api pointer for managed callers: the constructor passes the given
 * pointer to Module1.afi and keeps the pointer it returns, which gen__get_native_object exposes
 * until disposal hands it to Module1.afk and nulls it. The IApi members pass it with the native
 * selection to the engine; a property that the selection's elements do not share reads as null.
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

        private static unsafe img.vector.Selection* Native(ISelection selection)
        {
            return (img.vector.Selection*)((Selection)selection).gen__get_native_object().ToPointer();
        }

        private static unsafe img.vector.TwipsHandle* Native(ITwips twips)
        {
            return (img.vector.TwipsHandle*)((Twips)twips).gen__get_native_object().ToPointer();
        }

        //! Wraps a color the engine returned and releases the engine's copy.
        private static unsafe IColor ToColor(img.vector.Color* color)
        {
            if (color == null)
            {
                return null;
            }
            try
            {
                return new Color(new IntPtr(color));
            }
            finally
            {
                global::Module1.agh(color);
            }
        }

        private static unsafe ITwips ToTwips(img.vector.TwipsHandle* twips)
        {
            if (twips == null)
            {
                return null;
            }
            try
            {
                return new Twips(new IntPtr(twips));
            }
            finally
            {
                global::Module1.akv(twips);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool SupportsVisualProperty(ISelection selection, VisualProperty visualProp)
        {
            bool supported = global::Module1.Api_SupportsVisualProperty(m_pNativeInstance, Native(selection), (int)visualProp);
            GC.KeepAlive(selection);
            return supported;
        }

        public unsafe IColor GetLineColor(ISelection selection)
        {
            return ToColor(global::Module1.Api_GetLineColor(m_pNativeInstance, Native(selection)));
        }

        public unsafe DashStyle? GetLineDashStyle(ISelection selection)
        {
            int style = global::Module1.Api_GetLineDashStyle(m_pNativeInstance, Native(selection));
            return style < 0 ? (DashStyle?)null : (DashStyle)style;
        }

        public unsafe ITwips GetLineWidth(ISelection selection)
        {
            return ToTwips(global::Module1.Api_GetLineWidth(m_pNativeInstance, Native(selection)));
        }

        public unsafe Tuple<LineCapStyle, LineCapStyle> GetLineCapStyle(ISelection selection)
        {
            int start, end;
            if (!global::Module1.Api_GetLineCapStyle(m_pNativeInstance, Native(selection), &start, &end))
            {
                return null;
            }
            return Tuple.Create((LineCapStyle)start, (LineCapStyle)end);
        }

        public unsafe IColor GetFillColor(ISelection selection)
        {
            return ToColor(global::Module1.Api_GetFillColor(m_pNativeInstance, Native(selection)));
        }

        public unsafe string GetFontFace(ISelection selection)
        {
            return Marshal.PtrToStringAnsi(global::Module1.Api_GetFontFace(m_pNativeInstance, Native(selection)));
        }

        public unsafe ITwips GetFontSize(ISelection selection)
        {
            return ToTwips(global::Module1.Api_GetFontSize(m_pNativeInstance, Native(selection)));
        }

        public unsafe IColor GetFontColor(ISelection selection)
        {
            return ToColor(global::Module1.Api_GetFontColor(m_pNativeInstance, Native(selection)));
        }

        public unsafe void SetLineDashStyle(ISelection selection, DashStyle dashStyle)
        {
            global::Module1.Api_SetLineDashStyle(m_pNativeInstance, Native(selection), (int)dashStyle);
        }

        public unsafe void SetLineWidth(ISelection selection, ITwips width)
        {
            global::Module1.Api_SetLineWidth(m_pNativeInstance, Native(selection), Native(width));
        }

        public unsafe void SetLineCapStyle(ISelection selection, LineCapStyle startCapStyle, LineCapStyle endCapStyle)
        {
            global::Module1.Api_SetLineCapStyle(m_pNativeInstance, Native(selection), (int)startCapStyle, (int)endCapStyle);
        }

        public unsafe void SetFontFace(ISelection selection, string fontFace)
        {
            global::Module1.Api_SetFontFace(m_pNativeInstance, Native(selection), fontFace);
        }

        public unsafe void SetFontSize(ISelection selection, ITwips fontSize)
        {
            global::Module1.Api_SetFontSize(m_pNativeInstance, Native(selection), Native(fontSize));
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
