/*
 * Entry points of the native acquisition engine (libacqengine, stand-in in stubs/native/acqengine) under
 * the names the bridge calls them by. Smart pointers are blocks whose first word is the native object;
 * many names share one engine function. The members that take or return managed objects (wrappers,
 * signal handlers, exceptions) were the bridge's own glue and are written in C# in Module1.Glue.cs.
 */
using System;
using System.Runtime.InteropServices;
using NativeLayouts;

internal static unsafe partial class Module1
{
    /// <summary>
    /// Every extern in Module1 and NativeMethods binds through this name, so changing it moves all
    /// of them together; when probing, the runtime adds the platform's library prefix and suffix.
    /// </summary>
    internal const string Library = "acqengine";

    // Blocks, roots and their destructors
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_delete")] internal static extern void delete(void* p, ulong size);
    /// <summary>
    /// New returns a raw block of the requested byte count, and delete receives both the pointer
    /// and a size, which OperatorDelete in NativeMethods passes straight through.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_new")] internal static extern void* New(ulong size);
    /// <summary>
    /// cja and csz bind the same entry, acq_noop, under different pointer types; the marshaller
    /// passes each pointer unchanged.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_noop")] internal static extern void cja(NativeDomainState* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_noop")] internal static extern void csz(NativeStateHandle* p);
    /// <summary>
    /// ctp binds acq_noop2 and passes its two pointers through unchanged.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_noop2")] internal static extern void ctp(NativeBlock16_29* p, NativeDestroySource* q);
    /// <summary>
    /// cjp and ctl each take 32 bytes from New and ctn takes 16, and each reinterprets the raw
    /// block as its root type; nothing here initialises the memory.
    /// </summary>
    internal static NativeDomainState* cjp() => (NativeDomainState*)New(32);
    internal static NativeStateHandle* ctl() => (NativeStateHandle*)New(32);
    internal static bridge.types.NativePlatformState* ctn() => (bridge.types.NativePlatformState*)New(16);

    // Smart pointers
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_sp_copy")] internal static extern void* SpCopy(void* p);
    /// <summary>
    /// SpRelease drops the engine reference behind a block, and every Copy made through SpCopy
    /// needs one matching release.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_sp_release")] internal static extern void SpRelease(void* p);
    /// <summary>
    /// The destination comes first: SpAssign(dst, src) writes src into dst, and the typed Assign
    /// helpers below keep that order.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_sp_assign")] internal static extern void SpAssign(void* dst, void* src);
    /// <summary>
    /// The typed Copy, Release and Assign helpers all cast to void* and call the same three
    /// entries, so the types only stop callers from mixing up blocks; Copy returns whatever pointer
    /// the engine gives back, cast to the same type.
    /// </summary>
    internal static NativeBlock49* CopyStageObjectPtr(NativeBlock49* p) => (NativeBlock49*)SpCopy(p);
    internal static void ReleaseStageObjectPtr(NativeBlock49* p) => SpRelease(p);
    internal static void AssignStageObjectPtr(NativeBlock49* dst, NativeBlock49* src) => SpAssign(dst, src);
    internal static NativeBlock41* CopyCircleMIAPtr(NativeBlock41* p) => (NativeBlock41*)SpCopy(p);
    internal static void ReleaseCircleMIAPtr(NativeBlock41* p) => SpRelease(p);
    internal static NativeBlock43* CopyMacroImageModelPtr(NativeBlock43* p) => (NativeBlock43*)SpCopy(p);
    internal static void ReleaseMacroImageModelPtr(NativeBlock43* p) => SpRelease(p);
    internal static void AssignMacroImageModelPtr(NativeBlock43* dst, NativeBlock43* src) => SpAssign(dst, src);
    internal static NativeBlock44* CopyMapScanningSettingsPtr(NativeBlock44* p) => (NativeBlock44*)SpCopy(p);
    internal static void ReleaseMapScanningSettingsPtr(NativeBlock44* p) => SpRelease(p);
    internal static void AssignMapScanningSettingsPtr(NativeBlock44* dst, NativeBlock44* src) => SpAssign(dst, src);
    internal static NativeBlock42* CopyFocusMapSettingsPtr(NativeBlock42* p) => (NativeBlock42*)SpCopy(p);
    internal static void ReleaseFocusMapSettingsPtr(NativeBlock42* p) => SpRelease(p);
    internal static void AssignFocusMapSettingsPtr(NativeBlock42* dst, NativeBlock42* src) => SpAssign(dst, src);

    // Signal instances: a dependent reference on the object whose signals they carry
    internal static NativeBlock82* CreatePositionListSignalInstance(NativeBlock46* p) => (NativeBlock82*)SpCopy(p);
    /// <summary>
    /// Each signal instance comes from SpCopy on the object's block and ends with SpRelease, so
    /// every Create needs exactly one Destroy; the typed result is what the Connect and Disconnect
    /// helpers in Module1.Glue.cs use as the registry key.
    /// </summary>
    internal static void DestroyPositionListSignalInstance(NativeBlock82* p) => SpRelease(p);
    internal static NativeBlock80* CreateMacroImageSignalInstance(NativeBlock43* p) => (NativeBlock80*)SpCopy(p);
    internal static void DestroyMacroImageSignalInstance(NativeBlock80* p) => SpRelease(p);
    internal static NativeBlock81* CreateMapScanningSignalInstance(NativeBlock44* p) => (NativeBlock81*)SpCopy(p);
    internal static void DestroyMapScanningSignalInstance(NativeBlock81* p) => SpRelease(p);
    internal static NativeBlock78* CreateCircleMIASignalInstance(NativeBlock41* p) => (NativeBlock78*)SpCopy(p);
    internal static void DestroyCircleMIASignalInstance(NativeBlock78* p) => SpRelease(p);
    internal static NativeBlock79* CreateFocusMapSignalInstance(NativeBlock42* p) => (NativeBlock79*)SpCopy(p);
    internal static void DestroyFocusMapSignalInstance(NativeBlock79* p) => SpRelease(p);

    // Signals and links
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_signal")] internal static extern void* Signal(void* instance, int index);
    /// <summary>
    /// Takes raw function pointers. Connect builds them with GetFunctionPointerForDelegate and
    /// passes zero for a null complete or error callback; next gets no such check, and
    /// GetFunctionPointerForDelegate throws ArgumentNullException when it is null.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_connect")] private static extern void* acq_connect(void* signal, IntPtr next, IntPtr complete, IntPtr error);
    /// <summary>
    /// Takes the pointer that acq_connect returned; the typed Disconnect helpers below and the
    /// Release helpers in NativeMethods all end up here.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_disconnect")] internal static extern void Disconnect(void* link);
    /// <summary>
    /// Each typed link handle goes to the same Disconnect, cast to void*.
    /// </summary>
    internal static void DisconnectCircleMIALink(bridge.bd.NativeSignalLinkHandle* link) => Disconnect(link);
    internal static void DisconnectFocusMapLink(bridge.bg.NativeSignalBindingHandle* link) => Disconnect(link);

    /// <summary>Links the three callbacks to a native signal; the caller keeps the delegates alive.</summary>
    internal static void* Connect(void* signal, Delegate next, Delegate complete, Delegate error) =>
        acq_connect(signal, Marshal.GetFunctionPointerForDelegate(next), complete == null ? IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(complete), error == null ? IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(error));

    // Stage objects and the position list
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_obj_id")] internal static extern int StageObjectId(NativeBlock49* p);
    /// <summary>
    /// Returns a raw int; WrapStageObject casts it to StageObjectType without a range check, and
    /// unknown codes become the generic StageObject.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_obj_type")] internal static extern int StageObjectType(NativeBlock49* p);
    /// <summary>
    /// The list, the object's id and the target type code pass through as plain ints, and the int
    /// result comes back unchanged.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_list_convert")] internal static extern int ConvertObjectTo(NativeBlock46* list, int id, int type);
    /// <summary>
    /// ids is a blittable int array, so it is pinned for the call and passed as a pointer to its
    /// first element; count travels separately and tells the engine how many ids to read, so it
    /// should not exceed ids.Length.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_list_set_must_acquire")] internal static extern void SetMustAcquire(NativeBlock46* list, int[] ids, int count, int mustAcquire);

    // Futures and exceptions
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_future_copy")] internal static extern void CopyFocusMapDensityFuture(galsafen.concurrency.FocusMapDensityFuture* dst, galsafen.concurrency.FocusMapDensityFuture* src);
    /// <summary>
    /// Releasing a future binds acq_noop, the same entry that cja and csz use, while copying binds
    /// acq_future_copy with the destination first.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_noop")] internal static extern void DestroyFocusMapDensityFuture(galsafen.concurrency.FocusMapDensityFuture* p);
    /// <summary>
    /// onReady is a raw pointer, so whatever delegate produced it has to stay alive as long as the
    /// returned link can still call it.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_future_then")] internal static extern xv.signal.CLink* FutureThen(galsafen.concurrency.FocusMapDensityFuture* future, IntPtr onReady);
    /// <summary>
    /// The result is a raw int; FutureError fills the caller's exception_ptr, and
    /// ConvertExceptionPtrToException then turns that into a managed exception.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_future_failed")] internal static extern int FutureFailed(galsafen.concurrency.FocusMapDensityFuture* future);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_future_error")] internal static extern void FutureError(galsafen.concurrency.FocusMapDensityFuture* future, exception_ptr* error);
    /// <summary>
    /// Exception copy and destroy take untyped pointers, so any block laid out as an exception_ptr
    /// can be passed.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_exception_copy")] internal static extern void __ExceptionPtrCopy(void* dst, void* src);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_exception_destroy")] internal static extern void __ExceptionPtrDestroy(void* p);
    /// <summary>
    /// Private because only ConvertExceptionPtrToException calls it; the returned pointer is read
    /// as an ANSI string and never freed here.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_exception_message")] private static extern IntPtr ExceptionMessage(exception_ptr* p);

    // Focus-map settings and their state
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_fm_activate")] internal static extern void ActivateFocusMap(NativeBlock42* settings, int active, galsafen.concurrency.FocusMapDensityFuture* result);
    /// <summary>
    /// Both activation and density changes write their outcome into the caller's result future
    /// rather than returning it.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_fm_set_density")] internal static extern void SetFocusMapDensity(NativeBlock42* settings, int density, galsafen.concurrency.FocusMapDensityFuture* result);
    /// <summary>
    /// Two clone signatures bind acq_fm_clone and two delete signatures bind acq_free, so a state
    /// or parameter cloned here is released through its matching Delete.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_fm_clone")] internal static extern NativeAcquisition.FocusMapDensityState* CloneFocusMapDensityState(NativeAcquisition.FocusMapDensityState* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_free")] internal static extern void DeleteFocusMapDensityState(NativeAcquisition.FocusMapDensityState* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_fm_clone")] internal static extern xv.type.NativeBlock92* CloneFocusMapDensityStateParameter(xv.type.NativeBlock92* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_free")] internal static extern void DeleteFocusMapDensityStateParameter(xv.type.NativeBlock92* p);
    /// <summary>
    /// These read the density value and the active flag from a cloned parameter as raw ints.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_fm_value")] internal static extern int FocusMapDensityValue(xv.type.NativeBlock92* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_fm_active")] internal static extern int FocusMapActive(xv.type.NativeBlock92* p);

    // Map-scanning settings and their state
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_ms_set_position")] internal static extern int SetMapScanningPosition(NativeBlock44* settings, int type);
    /// <summary>
    /// Map-scanning state and its parameter follow the same clone-and-free pattern, through
    /// acq_ms_clone and acq_free.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_ms_clone")] internal static extern NativeAcquisition.MapScanningState* CloneMapScanningState(NativeAcquisition.MapScanningState* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_free")] internal static extern void DeleteMapScanningState(NativeAcquisition.MapScanningState* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_ms_clone")] internal static extern xv.type.NativeBlock91* CloneMapScanningStateParameter(xv.type.NativeBlock91* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_free")] internal static extern void DeleteMapScanningStateParameter(xv.type.NativeBlock91* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_ms_value")] internal static extern int MapScanningValue(xv.type.NativeBlock91* p);
    /// <summary>
    /// MapScanningDefinitionCount and MapScanningDefinition read from the same parameter; the
    /// second takes an index, and the first gives how many definitions that parameter holds.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_ms_count")] internal static extern int MapScanningDefinitionCount(xv.type.NativeBlock91* p);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_ms_def")] internal static extern int MapScanningDefinition(xv.type.NativeBlock91* p, int index);

    // Stage navigator: 0 focus-map settings, 1 map-scanning settings (a new smart pointer)
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_nav_child")] internal static extern void* NavigatorChild(NativeBlock51* navigator, int which);

    // Idle callback of bridge.IdleConnect (nothing creates one: declared, not exported by the stand-in)
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void cio(Block64Slot71* callback);
    /// <summary>
    /// cit binds acq_noop, while cio has no EntryPoint and is looked up by its own name; a name the
    /// library lacks fails with EntryPointNotFoundException, and only when it is first called.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_noop")] internal static extern void cit(Block64Slot71* callback);

    /// <summary>Turns a native exception into a managed one carrying its message.</summary>
    internal static Exception ConvertExceptionPtrToException(exception_ptr* eptr) => new InvalidOperationException(Marshal.PtrToStringAnsi(ExceptionMessage(eptr)));
}
