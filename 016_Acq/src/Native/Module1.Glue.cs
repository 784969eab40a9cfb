/*
 * The bridge's own glue between native objects and managed wrappers: per-root registries of signal
 * handlers (keyed by the native object, the first word of a smart pointer), per-factory wrapper caches,
 * and the wrapper factories that pick the managed class for a native object.
 */
using System;
using System.Collections.Generic;
using NativeLayouts;

internal static unsafe partial class Module1
{
    /// <summary>
    /// Handler registry keyed by root and native object; the dictionary holds each handler
    /// strongly, so a linked handler stays reachable until it is unlinked.
    /// </summary>
    private static readonly Dictionary<(IntPtr, IntPtr), object> s_handlers = new Dictionary<(IntPtr, IntPtr), object>();
    /// <summary>
    /// Wrapper cache keyed by factory and native object; weak references let an unused wrapper be
    /// collected, after which GetWrapper builds a new one.
    /// </summary>
    private static readonly Dictionary<(IntPtr, IntPtr), WeakReference> s_wrappers = new Dictionary<(IntPtr, IntPtr), WeakReference>();

    /// <summary>
    /// Pairs the root address with the first word stored in the block rather than the block's own
    /// address, so two blocks at different addresses that both hold object X give the same key
    /// (root, X); the block is read here, so it must point to valid memory.
    /// </summary>
    private static (IntPtr, IntPtr) Key(void* root, void* block) => ((IntPtr)root, *(IntPtr*)block);

    /// <summary>Registers a handler under a root for the object of a smart pointer.</summary>
    internal static void LinkHandler(void* root, void* instance, object handler)
    {
        // An existing entry under the same key is overwritten, so linking twice keeps only the
        // second handler.
        lock (s_handlers) s_handlers[Key(root, instance)] = handler;
    }

    internal static void UnlinkHandler(void* root, void* instance)
    {
        // Removing a key that is not present leaves the dictionary unchanged.
        lock (s_handlers) s_handlers.Remove(Key(root, instance));
    }

    internal static T FindHandler<T>(void* root, void* block) where T : class
    {
        // Returns null both when no handler is stored under the key and when the stored handler is
        // not a T.
        lock (s_handlers) return s_handlers.TryGetValue(Key(root, block), out var handler) ? handler as T : null;
    }

    /// <summary>The live wrapper of the object under a factory, or a new one that is remembered.</summary>
    internal static T GetWrapper<T>(void* factory, void* block, Func<T> create) where T : class
    {
        lock (s_wrappers)
        {
            // A cache hit needs both an entry and a live target of type T; a collected or
            // differently typed target falls through and is replaced.
            if (s_wrappers.TryGetValue(Key(factory, block), out var weak) && weak.Target is T live)
                return live;
            // create runs while s_wrappers is locked, so a concurrent call for the same key waits
            // and then receives this wrapper instead of building a second one.
            T wrapper = create();
            s_wrappers[Key(factory, block)] = new WeakReference(wrapper);
            return wrapper;
        }
    }

    // Position list, macro image, map scanning, circle and focus-map signal handlers
    internal static void ConnectPositionListSignalHandler(bridge.NativeSignalHandlerProvider* root, NativeBlock82* instance, Acq.PositionList_SignalHandler handler) => LinkHandler(root, instance, handler);
    internal static void DisconnectPositionListSignalHandler(bridge.NativeSignalHandlerProvider* root, NativeBlock82* instance) => UnlinkHandler(root, instance);
    internal static void ConnectMacroImageSignalHandler(bridge.NativeResource* root, NativeBlock80* instance, Acq.MacroImageModel_SignalHandler handler) => LinkHandler(root, instance, handler);
    internal static void DisconnectMacroImageSignalHandler(bridge.NativeResource* root, NativeBlock80* instance) => UnlinkHandler(root, instance);
    /// <summary>
    /// Find keys on the model block, while Connect and Disconnect key on the signal-instance block,
    /// so a handler is found only when both blocks hold the same first word.
    /// </summary>
    internal static Acq.MacroImageModel_SignalHandler FindMacroImageSignalHandler(bridge.NativeResource* root, NativeBlock43* model) => FindHandler<Acq.MacroImageModel_SignalHandler>(root, model);
    internal static void ConnectMapScanningSignalHandler(bridge.PlatformResource* root, NativeBlock81* instance, Galsafen.Acquisition.MapScanningSettings_SignalHandler handler) => LinkHandler(root, instance, handler);
    internal static void DisconnectMapScanningSignalHandler(bridge.PlatformResource* root, NativeBlock81* instance) => UnlinkHandler(root, instance);
    internal static Galsafen.Acquisition.MapScanningSettings_SignalHandler FindMapScanningSignalHandler(bridge.PlatformResource* root, NativeBlock44* settings) => FindHandler<Galsafen.Acquisition.MapScanningSettings_SignalHandler>(root, settings);
    internal static void ConnectCircleMIASignalHandler(NativeDomainState* root, NativeBlock78* instance, Acq.CircleMIA_SignalHandler handler) => LinkHandler(root, instance, handler);
    internal static void DisconnectCircleMIASignalHandler(NativeDomainState* root, NativeBlock78* instance) => UnlinkHandler(root, instance);
    internal static void ConnectFocusMapSignalHandler(NativeStateHandle* root, NativeBlock79* instance, Galsafen.Acquisition.FocusMapSettings_SignalHandler handler) => LinkHandler(root, instance, handler);
    internal static void DisconnectFocusMapSignalHandler(NativeStateHandle* root, NativeBlock79* instance) => UnlinkHandler(root, instance);
    internal static Galsafen.Acquisition.FocusMapSettings_SignalHandler FindFocusMapSignalHandler(NativeStateHandle* root, NativeBlock42* settings) => FindHandler<Galsafen.Acquisition.FocusMapSettings_SignalHandler>(root, settings);

    // Wrapper factories
    internal static Acq.IMacroImageModel GetMacroImageModelWrapper(bridge.types.NativeState* factory, NativeBlock43* model) => GetWrapper<Acq.IMacroImageModel>(factory, model, () => new Acq.MacroImageModel(model));
    /// <summary>
    /// Wrap always builds a fresh wrapper and never touches s_wrappers, unlike
    /// GetMacroImageModelWrapper on the line above.
    /// </summary>
    internal static Acq.IMacroImageModel WrapMacroImageModel(bridge.types.NativeState* factory, NativeBlock43* model) => new Acq.MacroImageModel(model);
    internal static Galsafen.Acquisition.IMapScanningSettings GetMapScanningSettingsWrapper(bridge.types.PlatformState* factory, NativeBlock44* settings) => GetWrapper<Galsafen.Acquisition.IMapScanningSettings>(factory, settings, () => new Galsafen.Acquisition.MapScanningSettings(settings));
    internal static Galsafen.Acquisition.IMapScanningSettings WrapMapScanningSettings(bridge.types.PlatformState* factory, NativeBlock44* settings) => new Galsafen.Acquisition.MapScanningSettings(settings);
    internal static Galsafen.Acquisition.IFocusMapSettings GetFocusMapSettingsWrapper(bridge.types.NativePlatformState* factory, NativeBlock42* settings) => GetWrapper<Galsafen.Acquisition.IFocusMapSettings>(factory, settings, () => new Galsafen.Acquisition.FocusMapSettings(settings));
    internal static Galsafen.Acquisition.IFocusMapSettings WrapFocusMapSettings(bridge.types.NativePlatformState* factory, NativeBlock42* settings) => new Galsafen.Acquisition.FocusMapSettings(settings);
    /// <summary>
    /// The create callback goes through WrapStageObject, so a cached stage object keeps the
    /// concrete class chosen on its first wrap.
    /// </summary>
    internal static Acq.IStageObject GetStageObjectWrapper(bridge.NativeBridgeContext* factory, NativeBlock49* stageObject) => GetWrapper(factory, stageObject, () => WrapStageObject(factory, stageObject));

    /// <summary>A new wrapper of the class that matches the native object's type.</summary>
    internal static Acq.IStageObject WrapStageObject(bridge.NativeBridgeContext* factory, NativeBlock49* stageObject)
    {
        // Asks the engine for the object's type code and casts it to StageObjectType; any code
        // other than Circle or Polygon falls through to the generic StageObject.
        switch ((Galsafen.Acquisition.StageObjectType)StageObjectType(stageObject))
        {
            // The same pointer is reinterpreted as the circle's block layout; no copy or extra
            // reference is taken here, and the polygon case below does the same.
            case Galsafen.Acquisition.StageObjectType.Circle: return new Acq.CircleMIA((NativeBlock41*)stageObject);
            case Galsafen.Acquisition.StageObjectType.Polygon: return new Acq.PolyMIA((NativeBlock45*)stageObject);
            default: return new Acq.StageObject(stageObject);
        }
    }
}
