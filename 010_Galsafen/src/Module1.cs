/*
 * Entry points of the native drawing engine (doc.drawings, img.vector), all in one library, and
 * the C++/CLI glue that took or returned managed objects: the per-registry tables from native
 * object to managed wrapper or signal handler, and native error to Exception.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Galsafen.Doc.Drawings;

/// <summary>
/// Holds no state besides the two dictionaries, and every native call goes through a P/Invoke
/// declaration with Cdecl, so the managed and native sides must agree on that convention for each
/// signature or the stack is left unbalanced on 32-bit.
/// </summary>
internal static unsafe class Module1
{
    /// <summary>
    /// Every DllImport in the class names this constant, so all of these entry points are resolved
    /// from one native library and changing it moves all of them at once.
    /// </summary>
    internal const string Library = "docdrawings";

    /// <summary>
    /// The bridge starts with its module: from then on TwipsFactory creates this bridge's Twips.
    /// </summary>
    [ModuleInitializer]
    internal static void Start()
    {
        // The assignment stores a Type, not an instance, and as a module initializer it runs once
        // before other code in this module is used, so no code here can reach TwipsFactory before
        // the type is set.
        TwipsFactory.InstanceType = typeof(Twips);
    }

    // copy and release of the wrapped native objects
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern doc.drawings.Api* afi(doc.drawings.Api* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void afk(doc.drawings.Api* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern img.vector.Color* agg(img.vector.Color* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void agh(img.vector.Color* p);
    /// <summary>
    /// A native bool is one byte, while the default bool marshalling is a four-byte Win32 BOOL, so
    /// without U1 the upper three bytes would be read as well.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.U1)] internal static extern bool ayv(img.vector.Color* a, img.vector.Color* b);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern doc.drawings.FontInfo* ahv(doc.drawings.FontInfo* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void ahx(doc.drawings.FontInfo* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern img.vector.Selection* akh(img.vector.Selection* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void akj(img.vector.Selection* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void deleting_destructor(img.vector.Selection* p);
    /// <summary>
    /// Takes a plain uint and returns a new TwipsHandle pointer; Twips_Value below takes such a
    /// pointer and returns a uint.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern img.vector.TwipsHandle* akq(uint value);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern img.vector.TwipsHandle* aku(img.vector.TwipsHandle* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void akv(img.vector.TwipsHandle* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern doc.drawings.UIState* atz(doc.drawings.UIState* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void aub(doc.drawings.UIState* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern std.cs* aiu(std.cs* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void aiw(std.cs* p);
    /// <summary>
    /// Unlike the one-argument copies above, which return a new object, this one takes the target
    /// first and the source second.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void aij(std.cs* target, std.cs* source);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern std.eg* amq(std.eg* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void ams(std.eg* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void alt(std.eg* target, std.eg* source);
    /// <summary>
    /// Takes a std.eg context and returns a std.eh pointer, which is the type
    /// ConnectUIContextSignalHandler and DisconnectUIContextSignalHandler register under.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern std.eh* aqk(std.eg* context);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void aqm(std.eh* p);

    // per-AppDomain registries
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern bridge.types.FontsHandle* aix();
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void aiz(std.dl* a, std.dm* b);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern bridge.types.UIContextHandle* amx();
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void amz(std.ez* a, std.fe* b);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern bridge.SignalLinkContext* amv();
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void amf(bridge.SignalLinkContext* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void delete(void* p, ulong size);

    // signal links, errors, idle callback
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern bridge.f.NativeLinkHandle* link_ui_state(std.ge* provider, IntPtr next, IntPtr completed, IntPtr error);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void unlink_and_delete(bridge.f.NativeLinkHandle* link);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern bridge.g.NativeSignalLink* link_selection(std.hw* provider, IntPtr next, IntPtr completed, IntPtr error);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void unlink_and_delete_selection(bridge.g.NativeSignalLink* link);
    /// <summary>
    /// Both take void pointers, so the compiler checks nothing about what is passed, and the caller
    /// must hand in storage of the right native layout.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void __ExceptionPtrCopy(void* target, void* source);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void __ExceptionPtrDestroy(void* p);
    /// <summary>
    /// Returned as IntPtr so that ConvertExceptionPtrToException can copy the text itself; the
    /// native string is not freed on the managed side.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr exception_ptr_what(std.exception_ptr* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void CommonIdleConnect_Close(std.IdleConnectBase* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void Cleanup_CommonIdleConnect(std.IdleConnectBase* p);

    // members of the wrapped objects
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern img.vector.Selection* UIState_InteractiveSelection(doc.drawings.UIState* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern doc.drawings.Api* UIState_CreateApi(doc.drawings.UIState* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern ulong Selection_Size(img.vector.Selection* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern uint Color_ARGB(img.vector.Color* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern uint Twips_Value(img.vector.TwipsHandle* p);
    /// <summary>
    /// Returning IntPtr rather than string keeps the marshaller from freeing the native buffer with
    /// CoTaskMemFree, which it does for a string return value; Api_GetFontFace is declared the same
    /// way.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr FontInfo_Name(doc.drawings.FontInfo* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int FontInfo_Type(doc.drawings.FontInfo* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int FontInfo_TrueType(doc.drawings.FontInfo* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern doc.drawings.FontInfo* InstalledFonts_Family(std.cs* fonts, int index);
    /// <summary>
    /// LPUTF8Str converts the family name to a null-terminated UTF-8 copy that lives only for the
    /// call. The sizes buffer is supplied and owned by the caller, and max is passed with it.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int InstalledFonts_FixedSizes(std.cs* fonts, [MarshalAs(UnmanagedType.LPUTF8Str)] string family, uint* sizes, int max);

    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.U1)] internal static extern bool Api_SupportsVisualProperty(doc.drawings.Api* api, img.vector.Selection* sel, int property);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern img.vector.Color* Api_GetLineColor(doc.drawings.Api* api, img.vector.Selection* sel);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern int Api_GetLineDashStyle(doc.drawings.Api* api, img.vector.Selection* sel);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern img.vector.TwipsHandle* Api_GetLineWidth(doc.drawings.Api* api, img.vector.Selection* sel);
    /// <summary>
    /// Reports success as a one-byte bool and writes the two cap styles through the pointers, so
    /// the caller must pass the addresses of two writable ints.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.U1)] internal static extern bool Api_GetLineCapStyle(doc.drawings.Api* api, img.vector.Selection* sel, int* start, int* end);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern img.vector.Color* Api_GetFillColor(doc.drawings.Api* api, img.vector.Selection* sel);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern IntPtr Api_GetFontFace(doc.drawings.Api* api, img.vector.Selection* sel);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern img.vector.TwipsHandle* Api_GetFontSize(doc.drawings.Api* api, img.vector.Selection* sel);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern img.vector.Color* Api_GetFontColor(doc.drawings.Api* api, img.vector.Selection* sel);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void Api_SetLineDashStyle(doc.drawings.Api* api, img.vector.Selection* sel, int style);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void Api_SetLineWidth(doc.drawings.Api* api, img.vector.Selection* sel, img.vector.TwipsHandle* width);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void Api_SetLineCapStyle(doc.drawings.Api* api, img.vector.Selection* sel, int start, int end);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void Api_SetFontFace(doc.drawings.Api* api, img.vector.Selection* sel, [MarshalAs(UnmanagedType.LPUTF8Str)] string face);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void Api_SetFontSize(doc.drawings.Api* api, img.vector.Selection* sel, img.vector.TwipsHandle* size);

    // Managed halves of the registries: wrappers and signal handlers by registry and native object
    // (the first word of a shared handle is the object it shares).
    private static readonly Dictionary<KeyValuePair<IntPtr, long>, WeakReference> s_wrappers = new Dictionary<KeyValuePair<IntPtr, long>, WeakReference>();
    /// <summary>
    /// Unlike s_wrappers, this table holds handlers strongly, so a connected handler stays alive
    /// until DisconnectUIContextSignalHandler removes its entry.
    /// </summary>
    private static readonly Dictionary<KeyValuePair<IntPtr, long>, UIContext_SignalHandler> s_handlers = new Dictionary<KeyValuePair<IntPtr, long>, UIContext_SignalHandler>();

    /// <summary>
    /// The key pairs the registry's address with the first eight bytes read through handle, and
    /// handle is dereferenced, so it must point to readable memory. Example: two different handle
    /// pointers whose first words both hold 0x1000 give one key under the same registry, while the
    /// same handle under two registries gives two keys.
    /// </summary>
    private static KeyValuePair<IntPtr, long> Key(void* registry, void* handle)
    {
        return new KeyValuePair<IntPtr, long>(new IntPtr(registry), *(long*)handle);
    }

    /// <summary>
    /// Returns the stored wrapper if its weak reference still has a live target of type T;
    /// otherwise it calls create and stores a new weak reference, replacing a dead entry. With a
    /// null create nothing is stored and null is returned. create runs while s_wrappers is locked,
    /// so it must not wait on another thread that needs this table.
    /// </summary>
    private static T Wrapper<T>(void* registry, void* handle, Func<T> create) where T : class
    {
        lock (s_wrappers)
        {
            WeakReference known;
            // Target becomes null once the wrapper has been collected, and as T gives null for an
            // entry of another type, so both cases fall through to creating a new wrapper.
            T wrapper = s_wrappers.TryGetValue(Key(registry, handle), out known) ? known.Target as T : null;
            if (wrapper == null && create != null)
            {
                wrapper = create();
                s_wrappers[Key(registry, handle)] = new WeakReference(wrapper);
            }
            return wrapper;
        }
    }

    /// <summary>GetWrapper: the wrapper already made for these fonts, else a new one.</summary>
    internal static IInstalledFonts GetInstalledFontsWrapper(bridge.types.FontsHandle* registry, std.cs* fonts)
    {
        return Wrapper<IInstalledFonts>(registry, fonts, () => new InstalledFonts(fonts));
    }

    /// <summary>Wrap: a new wrapper, which later GetWrapper calls return.</summary>
    internal static IInstalledFonts WrapInstalledFonts(bridge.types.FontsHandle* registry, std.cs* fonts)
    {
        lock (s_wrappers)
        {
            // Removing the entry first makes the following Get call create a fresh wrapper; both
            // happen under the same lock, which is reentrant, so no other thread can store a
            // wrapper for this key in between.
            s_wrappers.Remove(Key(registry, fonts));
            return GetInstalledFontsWrapper(registry, fonts);
        }
    }

    internal static IUIContext GetUIContextWrapper(bridge.types.UIContextHandle* registry, std.eg* context)
    {
        return Wrapper<IUIContext>(registry, context, () => new UIContext(context));
    }

    internal static IUIContext WrapUIContext(bridge.types.UIContextHandle* registry, std.eg* context)
    {
        lock (s_wrappers)
        {
            // Same forced replacement as WrapInstalledFonts, for UI contexts.
            s_wrappers.Remove(Key(registry, context));
            return GetUIContextWrapper(registry, context);
        }
    }

    /// <summary>The signal handler registered for this context, or null.</summary>
    internal static UIContext_SignalHandler FindUIContextSignalHandler(bridge.SignalLinkContext* registry, std.eg* context)
    {
        // s_handlers has its own lock, separate from s_wrappers, so handler and wrapper operations
        // do not block each other.
        lock (s_handlers)
        {
            UIContext_SignalHandler handler;
            // The lookup is keyed by a std.eg context, while registrations are keyed by a std.eh
            // instance; they meet in one entry only when both first words are equal.
            return s_handlers.TryGetValue(Key(registry, context), out handler) ? handler : null;
        }
    }

    internal static void ConnectUIContextSignalHandler(bridge.SignalLinkContext* registry, std.eh* instance, UIContext_SignalHandler handler)
    {
        lock (s_handlers)
        {
            // The indexer overwrites any handler already stored under this key, so only one
            // handler per registry and object is kept and the last one connected wins.
            s_handlers[Key(registry, instance)] = handler;
        }
    }

    internal static void DisconnectUIContextSignalHandler(bridge.SignalLinkContext* registry, std.eh* instance)
    {
        lock (s_handlers)
        {
            // Removing a key that is not present does nothing.
            s_handlers.Remove(Key(registry, instance));
        }
    }

    internal static Exception ConvertExceptionPtrToException(std.exception_ptr* eptr)
    {
        // If exception_ptr_what returns IntPtr.Zero, PtrToStringAnsi returns null and the
        // Exception gets its default message. The Exception is returned, not thrown, so the caller
        // decides whether to throw it.
        return new Exception(Marshal.PtrToStringAnsi(exception_ptr_what(eptr)));
    }
}

namespace System.Runtime.CompilerServices
{
    // net48 lacks the attribute; the compiler needs only its name.
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
