/*
 * Bridge helpers under the names the generated wrappers call: counted references on the engine's
 * smart pointers (Module1) and the bridge's own glue for wrappers and signal-handler registries.
 */
using System.Runtime.InteropServices;
using NativeLayouts;

/// <summary>
/// Every member forwards to Module1: the reference helpers go to SpCopy, SpRelease and SpAssign,
/// the link helpers go to the handler registry, and each OpenUI/MMAllocateWrapper pair goes to the
/// cached and uncached wrapper paths.
/// </summary>
internal static unsafe class NativeBridge
{
    /// <summary>
    /// The unmanaged constraint lets any block type through, and the engine's result is cast back
    /// to T*.
    /// </summary>
    internal static T* __ReferenceUnmanagedInstance<T>(T* p) where T : unmanaged => (T*)Module1.SpCopy(p);
    internal static void __UnreferenceUnmanagedInstance<T>(T* p) where T : unmanaged => Module1.SpRelease(p);
    /// <summary>
    /// target is the destination: SpAssign(target, p) writes p into target.
    /// </summary>
    internal static void __ReferenceUnmanagedReturnWrapper<T>(T* target, T* p) where T : unmanaged => Module1.SpAssign(target, p);
    /// <summary>
    /// The overload is picked by the input type, so NativeBlock47 yields NativeBlock83 (the RectMIA
    /// link key) and NativeBlock52 yields NativeBlock86 (the z-stack link key).
    /// </summary>
    internal static NativeBlock83* __ReferenceUnmanagedSignalHandlerDependent(NativeBlock47* p) => (NativeBlock83*)Module1.SpCopy(p);
    internal static NativeBlock86* __ReferenceUnmanagedSignalHandlerDependent(NativeBlock52* p) => (NativeBlock86*)Module1.SpCopy(p);
    /// <summary>
    /// One generic release covers both dependent types returned above.
    /// </summary>
    internal static void __UnreferenceUnmanagedSignalHandlerDependent<T>(T* p) where T : unmanaged => Module1.SpRelease(p);

    /// <summary>
    /// Only looks up a handler; it registers nothing and returns null when no handler is linked
    /// under the list's first word.
    /// </summary>
    internal static object __MMRegisterNativeSignalHandlerObject(bridge.NativeSignalHandlerProvider* root, NativeBlock46* list) => Module1.FindHandler<Acq.PositionList_SignalHandler>(root, list);
    /// <summary>
    /// RectMIA and z-stack handlers link under the bridge context root, keyed by the dependent
    /// instance's first word.
    /// </summary>
    internal static void __LinkUpToRoot_RectMIA_DimChanged(bridge.NativeBridgeContext* root, NativeBlock83* instance, Acq.RectMIA_SignalHandler handler) => Module1.LinkHandler(root, instance, handler);
    internal static void __UnlinkFromRoot_RectMIA_DimChanged(bridge.NativeBridgeContext* root, NativeBlock83* instance) => Module1.UnlinkHandler(root, instance);
    internal static void __LinkUpToRoot_ZStack_PropertyChanged(bridge.NativeBridgeContext* root, NativeBlock86* instance, Acq.ZStackModel_SignalHandler handler) => Module1.LinkHandler(root, instance, handler);
    internal static void __UnlinkFromRoot_ZStack_PropertyChanged(bridge.NativeBridgeContext* root, NativeBlock86* instance) => Module1.UnlinkHandler(root, instance);

    /// <summary>
    /// OpenUI reuses a live cached list wrapper for this factory and object, while
    /// MMAllocateWrapper on the next line always makes a new one.
    /// </summary>
    internal static Acq.IPositionList __OpenUI_mmgeometry_PositionList_02(bridge.NativeBridgeContext* factory, NativeBlock46* list) => Module1.GetWrapper<Acq.IPositionList>(factory, list, () => new Acq.PositionList(list));
    internal static Acq.IPositionList __MMAllocateWrapper_mmgeometry_PositionList_02(bridge.NativeBridgeContext* factory, NativeBlock46* list) => new Acq.PositionList(list);
    /// <summary>
    /// The navigator follows the same split: cached through GetWrapper here, a fresh wrapper on the
    /// next line.
    /// </summary>
    internal static Galsafen.Acquisition.IStgNavigator __OpenUI_nav_StgNavigator_02(bridge.NativeBridgeContext* factory, NativeBlock51* navigator) => Module1.GetWrapper<Galsafen.Acquisition.IStgNavigator>(factory, navigator, () => new Galsafen.Acquisition.StgNavigator(navigator));
    internal static Galsafen.Acquisition.IStgNavigator __MMAllocateWrapper_nav_StgNavigator_02(bridge.NativeBridgeContext* factory, NativeBlock51* navigator) => new Galsafen.Acquisition.StgNavigator(navigator);
}

/// <summary>Smart-pointer helpers and wrapper glue of the z-stack model.</summary>
internal static unsafe class NativeBridgeFunctions
{
    /// <summary>
    /// Get_SmartPointer takes a new reference through SpCopy, and each one needs a matching
    /// Delete_SmartPointer.
    /// </summary>
    internal static NativeBlock52* Get_SmartPointer(NativeBlock52* p) => (NativeBlock52*)Module1.SpCopy(p);
    internal static void Delete_SmartPointer(NativeBlock52* p) => Module1.SpRelease(p);
    /// <summary>
    /// The target is the destination, as in SpAssign.
    /// </summary>
    internal static void AssignSmartPointer(NativeBlock52* target, NativeBlock52* p) => Module1.SpAssign(target, p);
    /// <summary>
    /// Looks up with the model block, while the z-stack link above keys on the NativeBlock86
    /// dependent, so the two meet only when both hold the same first word.
    /// </summary>
    internal static Acq.ZStackModel_SignalHandler FindInSignalDatabase(bridge.NativeBridgeContext* root, NativeBlock52* model) => Module1.FindHandler<Acq.ZStackModel_SignalHandler>(root, model);
    /// <summary>
    /// GetWrapper caches per factory and object, while Wrap always builds a new ZStackModel.
    /// </summary>
    internal static Acq.IZStackModel GetWrapper(bridge.NativeBridgeContext* factory, NativeBlock52* model) => Module1.GetWrapper<Acq.IZStackModel>(factory, model, () => new Acq.ZStackModel(model));
    internal static Acq.IZStackModel Wrap(bridge.NativeBridgeContext* factory, NativeBlock52* model) => new Acq.ZStackModel(model);
}

/// <summary>Engine entry points and glue used by the map-scanning state, the poly MIA and the holders.</summary>
internal static unsafe class NativeMethods
{
    /// <summary>
    /// The target comes first, then the source, matching the order of acq_ms_copy.
    /// </summary>
    [DllImport(Module1.Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_ms_copy")] internal static extern void CopyMapScanningState(MapScanningStateLayout* target, MapScanningStateLayout* source);
    [DllImport(Module1.Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_noop")] internal static extern void DestroyMapScanningState(MapScanningStateStorage* state);
    /// <summary>
    /// Creates 16 raw bytes from New, cast to the state type and left uninitialised; the resource
    /// and platform helpers below do the same with 32 and 16 bytes.
    /// </summary>
    internal static bridge.types.NativeState* CreateNativeState() => (bridge.types.NativeState*)Module1.New(16);
    /// <summary>
    /// DestroyNativeState and DestroyPlatformState bind acq_noop2, while DestroyNativeResource,
    /// DestroyPlatformResource and DestroyMapScanningState bind acq_noop.
    /// </summary>
    [DllImport(Module1.Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_noop2")] internal static extern void DestroyNativeState(NativeBlock16_30* p, NativeBlock16_30View* view);
    internal static bridge.NativeResource* CreateNativeResource() => (bridge.NativeResource*)Module1.New(32);
    [DllImport(Module1.Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_noop")] internal static extern void DestroyNativeResource(bridge.NativeResource* p);
    internal static bridge.types.PlatformState* CreatePlatformState() => (bridge.types.PlatformState*)Module1.New(16);
    [DllImport(Module1.Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_noop2")] internal static extern void DestroyPlatformState(NativeBlock16_31* p, NativeBlock16_31View* view);
    internal static bridge.PlatformResource* CreatePlatformResource() => (bridge.PlatformResource*)Module1.New(32);
    [DllImport(Module1.Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_noop")] internal static extern void DestroyPlatformResource(bridge.PlatformResource* p);
    /// <summary>
    /// The size goes through unchanged to Module1.delete alongside the pointer.
    /// </summary>
    internal static void OperatorDelete(void* p, ulong size) => Module1.delete(p, size);
    /// <summary>
    /// Release and Copy for NativeBlock45 are the plain SpRelease and SpCopy, so each copy needs
    /// one release.
    /// </summary>
    internal static void ReleaseNativeInstance(NativeBlock45* p) => Module1.SpRelease(p);
    internal static NativeBlock45* CopyNativeInstance(NativeBlock45* p) => (NativeBlock45*)Module1.SpCopy(p);
    /// <summary>
    /// Releasing either kind of link handle disconnects it through Module1.Disconnect.
    /// </summary>
    internal static void ReleaseNativeSignalLink(bridge.bh.NativeSignalLink* link) => Module1.Disconnect(link);
    internal static void ReleaseNativeSignalLinkHandle(bridge.be.NativeSignalLinkHandle* link) => Module1.Disconnect(link);
    /// <summary>
    /// Gives back a managed InvalidOperationException that carries the native message.
    /// </summary>
    internal static System.Exception ToManagedException(exception_ptr* eptr) => Module1.ConvertExceptionPtrToException(eptr);
}
