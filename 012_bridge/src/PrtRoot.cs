// Entry points of the native particle engine (stand-in: stubs/native/xvpart). The DllImports reach
// the native library; the functions that take or return managed objects (typemap Wrap and
// GetWrapper, GetSignalHandler, handler connection, native error to Exception) were C++/CLI glue and
// are written here in C#.
using System;
using System.Runtime.InteropServices;
using bridge;
using Galsafen.Part;

/// <summary>
/// Gathers typed P/Invoke entries into the native library together with the C# glue that ties
/// native halves to managed objects. Several managed names bind to one native entry, such as
/// sp_copy for three shared_ptr kinds, so these overloads differ only in the pointer types they
/// accept. Wrapping goes through BridgeGlue, with a factory that builds a ResultManager, Wizard or
/// WizardStep from a shared_ptr copy. Connecting a signal handler first records it in BridgeGlue
/// and then connects it natively; disconnecting removes it from BridgeGlue first and then
/// disconnects it natively.
/// </summary>
internal static unsafe class PrtRoot
{
    /// <summary>The native particle engine library.</summary>
    internal const string Library = "xvpart";

    // shared_ptr copies: create (copy), destroy (release and free), reattach (assign into a target)
    [DllImport(Library, EntryPoint = "sp_copy", CallingConvention = CallingConvention.Cdecl)]
    internal static extern std.PublicBlock16A* ResultManager__Create(std.PublicBlock16A* A_0);
    /// <summary>
    /// This binds the same sp_copy entry as ResultManager__Create and is typed for PublicBlock16B,
    /// so a caller holding one kind of block cannot pass it to another kind's overload.
    /// </summary>
    [DllImport(Library, EntryPoint = "sp_copy", CallingConvention = CallingConvention.Cdecl)]
    internal static extern std.PublicBlock16B* Wizard__Create(std.PublicBlock16B* A_0);
    /// <summary>
    /// This is a third binding of sp_copy, typed for PublicBlock16C; the native call is the same
    /// for all three kinds.
    /// </summary>
    [DllImport(Library, EntryPoint = "sp_copy", CallingConvention = CallingConvention.Cdecl)]
    internal static extern std.PublicBlock16C* WizardStep__Create(std.PublicBlock16C* A_0);
    /// <summary>
    /// Each Destroy frees the block it is given, so the caller's pointer must not be used again
    /// afterwards.
    /// </summary>
    [DllImport(Library, EntryPoint = "sp_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void ResultManager__Destroy(std.PublicBlock16A* A_0);
    /// <summary>
    /// This is the same sp_free entry, typed for Wizard shared_ptr copies.
    /// </summary>
    [DllImport(Library, EntryPoint = "sp_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void Wizard__Destroy(std.PublicBlock16B* A_0);
    /// <summary>
    /// This is the same sp_free entry, typed for WizardStep shared_ptr copies.
    /// </summary>
    [DllImport(Library, EntryPoint = "sp_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void WizardStep__Destroy(std.PublicBlock16C* A_0);
    /// <summary>
    /// Reattach takes two blocks of one kind, so a shared_ptr copy can only be assigned from or
    /// into another copy of the same type.
    /// </summary>
    [DllImport(Library, EntryPoint = "sp_assign", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void ResultManager___Reattach(std.PublicBlock16A* A_0, std.PublicBlock16A* A_1);
    /// <summary>
    /// This is the same sp_assign entry, typed for PublicBlock16B pairs.
    /// </summary>
    [DllImport(Library, EntryPoint = "sp_assign", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void Wizard___Reattach(std.PublicBlock16B* A_0, std.PublicBlock16B* A_1);
    /// <summary>
    /// This is the same sp_assign entry, typed for PublicBlock16C pairs.
    /// </summary>
    [DllImport(Library, EntryPoint = "sp_assign", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void WizardStep___Reattach(std.PublicBlock16C* A_0, std.PublicBlock16C* A_1);

    // particle count records: copy and free
    [DllImport(Library, EntryPoint = "count_copy", CallingConvention = CallingConvention.Cdecl)]
    internal static extern part.ParticleCountInfo* ParticleCountInfo__Create(part.ParticleCountInfo* A_0);
    /// <summary>
    /// count_free releases a record that count_copy made; the pointer is not valid afterwards.
    /// </summary>
    [DllImport(Library, EntryPoint = "count_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void ParticleCountInfo__Destroy(part.ParticleCountInfo* A_0);

    // roots: wrapper roots (16 bytes) and signal roots (32 bytes)
    [DllImport(Library, EntryPoint = "root_new16", CallingConvention = CallingConvention.Cdecl)]
    internal static extern bridge.types.BridgeRecord* ResultManagerWrapperRoot___Create();
    /// <summary>
    /// root_new16 takes no arguments; the three overloads differ only in which 16-byte wrapper-root
    /// struct the returned address is read as.
    /// </summary>
    [DllImport(Library, EntryPoint = "root_new16", CallingConvention = CallingConvention.Cdecl)]
    internal static extern bridge.types.BridgeSpan* WizardWrapperRoot___Create();
    /// <summary>
    /// The 16 bytes match the Size = 16 declared on BridgeRecord, BridgeSpan and BridgeValue.
    /// </summary>
    [DllImport(Library, EntryPoint = "root_new16", CallingConvention = CallingConvention.Cdecl)]
    internal static extern bridge.types.BridgeValue* WizardStepWrapperRoot___Create();
    /// <summary>
    /// root_new32 returns 32-byte roots, matching the Size = 32 of ResultManagerSignalTable and
    /// WizardSignalTable.
    /// </summary>
    [DllImport(Library, EntryPoint = "root_new32", CallingConvention = CallingConvention.Cdecl)]
    internal static extern ResultManagerSignalTable* ResultManagerSignalRoot___Create();
    /// <summary>
    /// This is the same root_new32 entry, read as a WizardSignalTable.
    /// </summary>
    [DllImport(Library, EntryPoint = "root_new32", CallingConvention = CallingConvention.Cdecl)]
    internal static extern WizardSignalTable* WizardSignalRoot___Create();
    /// <summary>
    /// For wrapper roots root_cleanup is declared with two pointers of the same root type, while
    /// the signal-root Delete overloads below declare it with one; the native entry is the same in
    /// both cases.
    /// </summary>
    [DllImport(Library, EntryPoint = "root_cleanup", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void ResultManagerWrapperRoot__Cleanup(bridge.types.BridgeRecord* A_0, bridge.types.BridgeRecord* A_1);
    /// <summary>
    /// This is the same two-pointer root_cleanup binding, typed for BridgeSpan.
    /// </summary>
    [DllImport(Library, EntryPoint = "root_cleanup", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void WizardWrapperRoot__Cleanup(bridge.types.BridgeSpan* A_0, bridge.types.BridgeSpan* A_1);
    /// <summary>
    /// This is the same two-pointer root_cleanup binding, typed for BridgeValue.
    /// </summary>
    [DllImport(Library, EntryPoint = "root_cleanup", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void WizardStepWrapperRoot__Cleanup(bridge.types.BridgeValue* A_0, bridge.types.BridgeValue* A_1);
    /// <summary>
    /// Cleaning a signal root and freeing it are separate calls: root_cleanup here, and root_free
    /// in the ___Delete overloads further down.
    /// </summary>
    [DllImport(Library, EntryPoint = "root_cleanup", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void ResultManagerSignalRoot__Delete(ResultManagerSignalTable* A_0);
    /// <summary>
    /// This is the one-pointer root_cleanup binding, typed for WizardSignalTable.
    /// </summary>
    [DllImport(Library, EntryPoint = "root_cleanup", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void WizardSignalRoot__Delete(WizardSignalTable* A_0);
    /// <summary>
    /// root_free releases the root's memory; each typed overload below binds the same entry.
    /// </summary>
    [DllImport(Library, EntryPoint = "root_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void ResultManagerWrapperRoot___Delete(bridge.types.BridgeRecord* A_0);
    /// <summary>
    /// This is root_free, typed for BridgeSpan roots.
    /// </summary>
    [DllImport(Library, EntryPoint = "root_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void WizardWrapperRoot___Delete(bridge.types.BridgeSpan* A_0);
    /// <summary>
    /// This is root_free, typed for BridgeValue roots.
    /// </summary>
    [DllImport(Library, EntryPoint = "root_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void WizardStepWrapperRoot___Delete(bridge.types.BridgeValue* A_0);
    /// <summary>
    /// This is root_free, typed for ResultManagerSignalTable roots.
    /// </summary>
    [DllImport(Library, EntryPoint = "root_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void ResultManagerSignalRoot___Delete(ResultManagerSignalTable* A_0);
    /// <summary>
    /// This is root_free, typed for WizardSignalTable roots.
    /// </summary>
    [DllImport(Library, EntryPoint = "root_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void WizardSignalRoot___Delete(WizardSignalTable* A_0);

    // signal handlers' native halves: create, destroy, the signal their links connect to, and the
    // native side of connecting to and disconnecting from a signal root
    [DllImport(Library, EntryPoint = "handler_new", CallingConvention = CallingConvention.Cdecl)]
    internal static extern std.NativeBlock16E* ResultManager_SignalHandler__Create(std.PublicBlock16A* A_0);
    /// <summary>
    /// handler_new receives a shared_ptr copy of the owner and returns the handler's 16-byte native
    /// half, either a NativeBlock16E or a NativeBlock16F.
    /// </summary>
    [DllImport(Library, EntryPoint = "handler_new", CallingConvention = CallingConvention.Cdecl)]
    internal static extern std.NativeBlock16F* Wizard_SignalHandler__Create(std.PublicBlock16B* A_0);
    /// <summary>
    /// handler_free releases a native half made by handler_new.
    /// </summary>
    [DllImport(Library, EntryPoint = "handler_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void ResultManager_SignalHandler__Destroy(std.NativeBlock16E* A_0);
    /// <summary>
    /// This is the same handler_free entry, typed for NativeBlock16F.
    /// </summary>
    [DllImport(Library, EntryPoint = "handler_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void Wizard_SignalHandler__Destroy(std.NativeBlock16F* A_0);
    /// <summary>
    /// handler_signal returns the 64-byte signal held in a handler's native half; the observer
    /// links take this Record64Slot17 or Record64Slot18 as their provider.
    /// </summary>
    [DllImport(Library, EntryPoint = "handler_signal", CallingConvention = CallingConvention.Cdecl)]
    internal static extern std.Record64Slot17* ResultManager_SignalHandler__ParticleCountInfo(std.NativeBlock16E* A_0);
    /// <summary>
    /// This is the same handler_signal entry, giving the wizard-steps signal that
    /// WizardStepsObserverLink connects to.
    /// </summary>
    [DllImport(Library, EntryPoint = "handler_signal", CallingConvention = CallingConvention.Cdecl)]
    internal static extern std.Record64Slot18* Wizard_SignalHandler__WizardSteps(std.NativeBlock16F* A_0);
    /// <summary>
    /// The untyped pointers let both handler kinds share Connect; the entry is private, so only
    /// Connect calls it.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    private static extern void handler_connect(void* root, void* instance);
    /// <summary>
    /// This is private and untyped like handler_connect, so only Disconnect reaches it.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    private static extern void handler_disconnect(void* root, void* instance);

    // signal links: connect a link to a signal with the callbacks it calls, and free it
    [DllImport(Library, EntryPoint = "link_new", CallingConvention = CallingConvention.Cdecl)]
    internal static extern bridge.v.ParticleCountInfoNativeLink* ParticleCountInfoSignal___Create(std.Record64Slot17* A_0, bridge.v.ParticleCountInfoSignal.Delegate A_1, ParticleCountInfoLink.CompleteDelegate A_2, bridge.v.CommonSignalLinkHelper.NativeErrorDelegate A_3);
    /// <summary>
    /// The CLR keeps the delegates marshalled here alive only for the duration of this call, which
    /// is why the link classes keep them in fields for as long as the native link exists.
    /// </summary>
    [DllImport(Library, EntryPoint = "link_new", CallingConvention = CallingConvention.Cdecl)]
    internal static extern bridge.u.WizardStepsNativeLink* WizardStepsSignal___Create(std.Record64Slot18* A_0, bridge.u.WizardStepsSignal.Delegate A_1, WizardStepsLink.CompleteDelegate A_2, bridge.u.CommonSignalLinkHelper.NativeErrorDelegate A_3);
    /// <summary>
    /// link_free destroys the native link; DisposeNativeInstance in the link classes zeroes its
    /// pointer after this call.
    /// </summary>
    [DllImport(Library, EntryPoint = "link_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void ParticleCountInfoSignal___Destroy(bridge.v.ParticleCountInfoNativeLink* A_0);
    /// <summary>
    /// This is the same link_free entry, typed for WizardStepsNativeLink.
    /// </summary>
    [DllImport(Library, EntryPoint = "link_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void WizardStepsSignal___Destroy(bridge.u.WizardStepsNativeLink* A_0);
    /// <summary>
    /// This returns the native message pointer, which the converter below reads as an ANSI string.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr exception_what(std.exception_ptr* A_0);

    // idle callbacks (used only by IdleConnect, which nothing creates)
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern void idle_callback_invoke(std.Record64Slot16* A_0);
    /// <summary>
    /// Cleanup and deletion of an idle callback are separate entries, as they are for signal roots.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern void std_idle_connect_Cleanup(std.Record64Slot16* A_0);
    /// <summary>
    /// This deletes an idle callback block.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern void std_idle_connect_delete(std.Record64Slot16* A_0);

    /// <summary>
    /// Only the message text reaches the managed Exception; if exception_what returns IntPtr.Zero,
    /// PtrToStringAnsi yields null and Exception falls back to its default message.
    /// </summary>
    internal static Exception std_exceptions_converter_convert(std.exception_ptr* A_0) => new Exception(Marshal.PtrToStringAnsi(exception_what(A_0)));

    // typemap Wrap / GetWrapper with their wrapper roots
    internal static IResultManager ResultManager___Wrap(bridge.types.BridgeRecord* A_0, std.PublicBlock16A* A_1) => BridgeGlue.Wrap<IResultManager>(A_0, A_1, p => new ResultManager((std.PublicBlock16A*)p));
    /// <summary>
    /// Each factory casts the pointer that BridgeGlue hands it back to the block type and builds
    /// the concrete wrapper; how Wrap and GetWrapper differ is decided by BridgeGlue.
    /// </summary>
    internal static IResultManager ResultManager___GetWrapper(bridge.types.BridgeRecord* A_0, std.PublicBlock16A* A_1) => BridgeGlue.GetWrapper<IResultManager>(A_0, A_1, p => new ResultManager((std.PublicBlock16A*)p));
    /// <summary>
    /// This pairs the BridgeSpan root with Wizard blocks; the factory builds a Wizard.
    /// </summary>
    internal static IWizard Wizard___Wrap(bridge.types.BridgeSpan* A_0, std.PublicBlock16B* A_1) => BridgeGlue.Wrap<IWizard>(A_0, A_1, p => new Wizard((std.PublicBlock16B*)p));
    internal static IWizard Wizard___GetWrapper(bridge.types.BridgeSpan* A_0, std.PublicBlock16B* A_1) => BridgeGlue.GetWrapper<IWizard>(A_0, A_1, p => new Wizard((std.PublicBlock16B*)p));
    /// <summary>
    /// This pairs the BridgeValue root with WizardStep blocks; the factory builds a WizardStep.
    /// </summary>
    internal static IWizardStep WizardStep___Wrap(bridge.types.BridgeValue* A_0, std.PublicBlock16C* A_1) => BridgeGlue.Wrap<IWizardStep>(A_0, A_1, p => new WizardStep((std.PublicBlock16C*)p));
    internal static IWizardStep WizardStep___GetWrapper(bridge.types.BridgeValue* A_0, std.PublicBlock16C* A_1) => BridgeGlue.GetWrapper<IWizardStep>(A_0, A_1, p => new WizardStep((std.PublicBlock16C*)p));

    // signal handlers connected in the signal roots
    internal static ResultManager_SignalHandler ResultManager___GetSignalHandler(ResultManagerSignalTable* A_0, std.PublicBlock16A* A_1) => BridgeGlue.GetSignalHandler<ResultManager_SignalHandler>(A_0, A_1);
    /// <summary>
    /// Unlike Wrap, GetSignalHandler passes no factory, so it can only find a handler that Connect
    /// has already registered.
    /// </summary>
    internal static Wizard_SignalHandler Wizard___GetSignalHandler(WizardSignalTable* A_0, std.PublicBlock16B* A_1) => BridgeGlue.GetSignalHandler<Wizard_SignalHandler>(A_0, A_1);
    /// <summary>
    /// The root, the native half and the managed handler all go to Connect, which keys the handler
    /// by the root and native-half pair.
    /// </summary>
    internal static void ResultManager_SignalHandler__ConnectToBridge(ResultManagerSignalTable* A_0, std.NativeBlock16E* A_1, ResultManager_SignalHandler A_2) => Connect(A_0, A_1, A_2);
    /// <summary>
    /// This does the same as the line above for Wizard signal roots.
    /// </summary>
    internal static void Wizard_SignalHandler__ConnectToBridge(WizardSignalTable* A_0, std.NativeBlock16F* A_1, Wizard_SignalHandler A_2) => Connect(A_0, A_1, A_2);
    /// <summary>
    /// No handler object is needed here, because Disconnect finds the entry by the same root and
    /// native-half pair.
    /// </summary>
    internal static void ResultManager_SignalHandler__DisconnectFromBridge(ResultManagerSignalTable* A_0, std.NativeBlock16E* A_1) => Disconnect(A_0, A_1);
    /// <summary>
    /// This is the Wizard counterpart of the line above.
    /// </summary>
    internal static void Wizard_SignalHandler__DisconnectFromBridge(WizardSignalTable* A_0, std.NativeBlock16F* A_1) => Disconnect(A_0, A_1);

    /// <summary>
    /// The root and instance pointers together form the key that GetSignalHandler and Disconnect
    /// later use.
    /// </summary>
    private static void Connect(void* root, void* instance, object handler)
    {
        // Registration comes first, so the handler is already in BridgeGlue when native connection
        // begins; if handler_connect throws, that registration stays in place.
        BridgeGlue.AddHandler(root, instance, handler);
        // The native side connects the same root and instance pair that was just registered.
        handler_connect(root, instance);
    }

    /// <summary>
    /// This reverses Connect, step for step in the same order.
    /// </summary>
    private static void Disconnect(void* root, void* instance)
    {
        // The managed entry is removed before the native disconnect, so GetSignalHandler no longer
        // finds the handler while handler_disconnect runs.
        BridgeGlue.RemoveHandler(root, instance);
        // If this throws, the managed entry has already been removed.
        handler_disconnect(root, instance);
    }
}
