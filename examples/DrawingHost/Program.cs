// Plays the native host of the drawing bridge: creates a document with a line and a shape in the
// stand-in engine, wraps its UI context with typemap__Wrap, selects both elements, sets their line
// width through IApi and prints what it reads back.
using System;
using System.Runtime.InteropServices;
using Galsafen.Doc.Drawings;

internal static class Program
{
    private const string Engine = "docdrawings";

    [DllImport(Engine, CallingConvention = CallingConvention.Cdecl)] private static extern IntPtr drw_document_create();
    [DllImport(Engine, CallingConvention = CallingConvention.Cdecl)] private static extern int drw_document_add(IntPtr doc, int kind);
    [DllImport(Engine, CallingConvention = CallingConvention.Cdecl)] private static extern void drw_document_select(IntPtr doc, int[] ids, int count);
    [DllImport(Engine, CallingConvention = CallingConvention.Cdecl)] private static extern void drw_context_create(IntPtr doc, IntPtr handle);

    private static unsafe void Main()
    {
        IntPtr document = drw_document_create();
        int line = drw_document_add(document, 0);
        int shape = drw_document_add(document, 1);
        long* handle = stackalloc long[2];
        drw_context_create(document, new IntPtr(handle));

        IUIContext context = UIContext.typemap__Wrap(new IntPtr(handle));
        IUIState state = null;
        using (context.InteractiveSelection.Subscribe(s => state = s))
        {
            drw_document_select(document, new[] { line, shape }, 2);
            ISelection selection = state.InteractiveSelection;
            Console.WriteLine("selected: {0} elements", selection.Size);
            using (IApi api = state.CreateApi())
            using (state.SelectionElementsChanged.Subscribe(s => Console.WriteLine("elements changed: {0}", s.Size)))
            {
                Console.WriteLine("line width before: {0} twips", api.GetLineWidth(selection).Value);
                api.SetLineWidth(selection, TwipsFactory.Create(60));
                Console.WriteLine("line width after: {0} twips", api.GetLineWidth(selection).Value);
                Console.WriteLine("fill supported: {0}", api.SupportsVisualProperty(selection, VisualProperty.Fill));
            }
        }
    }
}
