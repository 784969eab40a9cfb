// The host's side of the stand-in drawing engine (stubs/native/docdrawings): a document with
// elements, a UI context over it wrapped as the native host wraps it.
using System;
using System.Runtime.InteropServices;
using Galsafen.Doc.Drawings;

namespace Galsafen.Doc.Drawings.Bridge.Tests
{
    /// <summary>
    /// Owns one native document and a handle block that drw_context_create fills with a UI context
    /// over that document. Context is the managed wrapper of that handle. Dispose releases the
    /// context handle and its block before the document the context was created over.
    /// </summary>
    internal sealed unsafe class Engine : IDisposable
    {
        private const string Library = "docdrawings";
        /// <summary>
        /// These are the element kinds passed to drw_document_add.
        /// </summary>
        public const int Line = 0, Shape = 1, Text = 2;

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern IntPtr drw_document_create();
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern void drw_release(IntPtr p);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern int drw_document_add(IntPtr doc, int kind);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern void drw_element_set_colors(IntPtr doc, int id, uint line, uint fill, uint font);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern void drw_document_select(IntPtr doc, int[] ids, int count);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern void drw_document_end(IntPtr doc, string message);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern void drw_context_create(IntPtr doc, IntPtr handle);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void drw_fonts_create(IntPtr handle);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void drw_handle_release(IntPtr handle);

        private readonly IntPtr m_document = drw_document_create();
        /// <summary>
        /// AllocHGlobal leaves this memory uninitialized until drw_context_create writes the
        /// context handle into it.
        /// </summary>
        public readonly IntPtr Handle = Marshal.AllocHGlobal(16);
        public readonly IUIContext Context;

        public Engine()
        {
            drw_context_create(m_document, Handle);
            // Wrapping has to come after drw_context_create, or the wrapper would read an unfilled
            // block.
            Context = UIContext.typemap__Wrap(Handle);
        }

        public int Add(int kind) => drw_document_add(m_document, kind);
        public void SetColors(int id, uint line, uint fill, uint font) => drw_element_set_colors(m_document, id, line, fill, font);
        /// <summary>
        /// Replaces the document's selection with exactly these ids. Selecting shape after line and
        /// shape gives a size of 1, and passing no ids empties the selection.
        /// </summary>
        public void Select(params int[] ids) => drw_document_select(m_document, ids, ids.Length);
        public void End(string error) => drw_document_end(m_document, error);

        //! Selects the given elements and returns the UI state that the context reports for it.
        public IUIState State(params int[] ids)
        {
            IUIState state = null;
            // Each delivery overwrites state, so the value kept is the one that the Select inside
            // the block triggers. Disposing before returning keeps later changes from overwriting
            // it.
            using (Context.InteractiveSelection.Subscribe(new Observer<IUIState>(s => state = s)))
            {
                Select(ids);
            }
            return state;
        }

        public void Dispose()
        {
            drw_handle_release(Handle);
            Marshal.FreeHGlobal(Handle);
            drw_release(m_document);
        }
    }

    /// <summary>
    /// Passes each value to the callback and stores the error or the completion flag so tests can
    /// assert on them afterwards.
    /// </summary>
    internal sealed class Observer<T> : IObserver<T>
    {
        private readonly Action<T> m_next;
        public Exception Error;
        public bool Completed;

        public Observer(Action<T> next)
        {
            m_next = next;
        }

        public void OnNext(T value) => m_next(value);
        public void OnError(Exception error) => Error = error;
        public void OnCompleted() => Completed = true;
    }
}
