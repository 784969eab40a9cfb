// Entry points of the native general services (stand-in: stubs/native/xvgeneral). The DllImports
// reach the native library; the functions that take or return managed objects (typemap Wrap and
// GetWrapper, GetSignalHandler, handler connection, native error to Exception) were C++/CLI glue and
// are written here in C#.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using bridge;
using Galsafen.Concurrency;
using Galsafen.General;
using Galsafen.General.Message;
using Galsafen.General.Session;

internal static unsafe partial class Module1
{
    /// <summary>The native general services library.</summary>
    internal const string Library = "xvgeneral";

    // shared_ptr copies: create (copy), destroy (release and free), reattach (assign into a target)
    [DllImport(Library, EntryPoint = "sp_copy", CallingConvention = CallingConvention.Cdecl)]
    internal static extern std.NativeBlock16_103* bpv(std.NativeBlock16_103* A_0);
    /// <summary>
    /// Every sp_copy binding calls the same native export. Only the declared block type differs, so
    /// each block kind gets a typed pointer back and the call site needs no cast.
    /// </summary>
    [DllImport(Library, EntryPoint = "sp_copy", CallingConvention = CallingConvention.Cdecl)]
    internal static extern std.NativeBlock16_105* caz(std.NativeBlock16_105* A_0);
    [DllImport(Library, EntryPoint = "sp_copy", CallingConvention = CallingConvention.Cdecl)]
    internal static extern std.NativeBlock16_99* bym(std.NativeBlock16_99* A_0);
    [DllImport(Library, EntryPoint = "sp_copy", CallingConvention = CallingConvention.Cdecl)]
    internal static extern std.NativeBlock16_97* bhr(std.NativeBlock16_97* A_0);
    /// <summary>
    /// Copies the block type that ModalContextManager_EnterModalContext returns and
    /// WrapModalContextScope takes.
    /// </summary>
    [DllImport(Library, EntryPoint = "sp_copy", CallingConvention = CallingConvention.Cdecl)]
    internal static extern std.NativeBlock16_94* bnn(std.NativeBlock16_94* A_0);
    [DllImport(Library, EntryPoint = "sp_copy", CallingConvention = CallingConvention.Cdecl)]
    internal static extern std.NativeBlock16_100* ban(std.NativeBlock16_100* A_0);
    [DllImport(Library, EntryPoint = "sp_copy", CallingConvention = CallingConvention.Cdecl)]
    internal static extern std.NativeBlock16_101* axz(std.NativeBlock16_101* A_0);
    [DllImport(Library, EntryPoint = "sp_copy", CallingConvention = CallingConvention.Cdecl)]
    internal static extern std.NativeBlock16_96* bsf(std.NativeBlock16_96* A_0);
    /// <summary>
    /// Despite its name, this binds sp_copy. It returns a new copy of the NativeBlock16_106 passed
    /// in, and that copy is released with ProgressSignaler_Destroy, which binds sp_free.
    /// </summary>
    [DllImport(Library, EntryPoint = "sp_copy", CallingConvention = CallingConvention.Cdecl)]
    internal static extern std.NativeBlock16_106* ProgressSignaler_Create(std.NativeBlock16_106* A_0);
    /// <summary>
    /// A pointer returned by an sp_copy binding goes back through the sp_free binding of the same
    /// block type (for example, bpv's result goes to bpx) and must not be used afterwards.
    /// </summary>
    [DllImport(Library, EntryPoint = "sp_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void bpx(std.NativeBlock16_103* A_0);
    [DllImport(Library, EntryPoint = "sp_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void cbb(std.NativeBlock16_105* A_0);
    [DllImport(Library, EntryPoint = "sp_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void byo(std.NativeBlock16_99* A_0);
    [DllImport(Library, EntryPoint = "sp_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void bht(std.NativeBlock16_97* A_0);
    [DllImport(Library, EntryPoint = "sp_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void bnp(std.NativeBlock16_94* A_0);
    [DllImport(Library, EntryPoint = "sp_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void bap(std.NativeBlock16_100* A_0);
    [DllImport(Library, EntryPoint = "sp_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void ayb(std.NativeBlock16_101* A_0);
    [DllImport(Library, EntryPoint = "sp_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void bsh(std.NativeBlock16_96* A_0);
    [DllImport(Library, EntryPoint = "sp_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void ProgressSignaler_Destroy(std.NativeBlock16_106* A_0);
    /// <summary>
    /// Unlike sp_copy, this returns no new block; it assigns into a target that already exists, so
    /// both arguments must point at live blocks of this type.
    /// </summary>
    [DllImport(Library, EntryPoint = "sp_assign", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void bpe(std.NativeBlock16_103* A_0, std.NativeBlock16_103* A_1);
    [DllImport(Library, EntryPoint = "sp_assign", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void cap(std.NativeBlock16_105* A_0, std.NativeBlock16_105* A_1);
    [DllImport(Library, EntryPoint = "sp_assign", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void byc(std.NativeBlock16_99* A_0, std.NativeBlock16_99* A_1);
    [DllImport(Library, EntryPoint = "sp_assign", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void bha(std.NativeBlock16_97* A_0, std.NativeBlock16_97* A_1);
    [DllImport(Library, EntryPoint = "sp_assign", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void bne(std.NativeBlock16_94* A_0, std.NativeBlock16_94* A_1);
    [DllImport(Library, EntryPoint = "sp_assign", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void azq(std.NativeBlock16_100* A_0, std.NativeBlock16_100* A_1);
    [DllImport(Library, EntryPoint = "sp_assign", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void axt(std.NativeBlock16_101* A_0, std.NativeBlock16_101* A_1);
    [DllImport(Library, EntryPoint = "sp_assign", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void bro(std.NativeBlock16_96* A_0, std.NativeBlock16_96* A_1);

    // messages: copy and free a native message
    [DllImport(Library, EntryPoint = "message_copy", CallingConvention = CallingConvention.Cdecl)]
    internal static extern xv.general.message.Message* axc(xv.general.message.Message* A_0);
    /// <summary>
    /// Frees a message returned by axc; this pair mirrors sp_copy and sp_free for native messages.
    /// </summary>
    [DllImport(Library, EntryPoint = "message_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void axe(xv.general.message.Message* A_0);
    /// <summary>
    /// The returned block has the type that WrapMessageData and GetMessageDataWrapper take, so a
    /// message's data can be wrapped directly.
    /// </summary>
    [DllImport(Library, EntryPoint = "message_data", CallingConvention = CallingConvention.Cdecl)]
    internal static extern std.NativeBlock16_101* Message_MessageData(xv.general.message.Message* A_0);

    // roots: wrapper roots (16 bytes) and signal roots (32 bytes); delete frees either
    [DllImport(Library, EntryPoint = "root_new16", CallingConvention = CallingConvention.Cdecl)]
    internal static extern bridge.types.NativeLinkHandle* bqb();
    /// <summary>
    /// All eight root_new16 bindings call one export and differ only in the handle type returned.
    /// Each root's address is the first half of the BridgeGlue cache key, so wrappers made under
    /// different roots never share an entry.
    /// </summary>
    [DllImport(Library, EntryPoint = "root_new16", CallingConvention = CallingConvention.Cdecl)]
    internal static extern bridge.types.NativeSessionHandle* cbd();
    [DllImport(Library, EntryPoint = "root_new16", CallingConvention = CallingConvention.Cdecl)]
    internal static extern bridge.types.NativeTerminologyHandle* byr();
    [DllImport(Library, EntryPoint = "root_new16", CallingConvention = CallingConvention.Cdecl)]
    internal static extern bridge.types.ModalContextManagerBridgeNative* bhx();
    [DllImport(Library, EntryPoint = "root_new16", CallingConvention = CallingConvention.Cdecl)]
    internal static extern bridge.types.NativePackageHandle* bnq();
    [DllImport(Library, EntryPoint = "root_new16", CallingConvention = CallingConvention.Cdecl)]
    internal static extern bridge.types.MessageRouterBridgeNative* bau();
    [DllImport(Library, EntryPoint = "root_new16", CallingConvention = CallingConvention.Cdecl)]
    internal static extern bridge.types.MessageDataBridgeNative* ayc();
    [DllImport(Library, EntryPoint = "root_new16", CallingConvention = CallingConvention.Cdecl)]
    internal static extern bridge.types.NativeProcessHandle* bsk();
    /// <summary>
    /// Signal roots come from root_new32. Connect, Disconnect and the Find methods key their
    /// handler entries by these roots.
    /// </summary>
    [DllImport(Library, EntryPoint = "root_new32", CallingConvention = CallingConvention.Cdecl)]
    internal static extern ModalContextRootBridgeNative* bhv();
    [DllImport(Library, EntryPoint = "root_new32", CallingConvention = CallingConvention.Cdecl)]
    internal static extern MessageRootBridgeNative* bas();
    [DllImport(Library, EntryPoint = "root_new32", CallingConvention = CallingConvention.Cdecl)]
    internal static extern NativeSignalHandle* bsi();
    /// <summary>
    /// root_cleanup is bound with two arguments for each wrapper-root kind and with one for the
    /// signal roots. None of these bindings touches BridgeGlue's tables, so managed entries keyed
    /// by a cleaned root stay until they are overwritten or removed.
    /// </summary>
    [DllImport(Library, EntryPoint = "root_cleanup", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void bqe(std.NativeBlock16_46* A_0, std.ls* A_1);
    [DllImport(Library, EntryPoint = "root_cleanup", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void cbf(std.NativeBlock16_47* A_0, std.rg* A_1);
    [DllImport(Library, EntryPoint = "root_cleanup", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void byt(std.NativeBlock16_43* A_0, std.qd* A_1);
    [DllImport(Library, EntryPoint = "root_cleanup", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void bhz(std.NativeBlock16_42* A_0, std.ic* A_1);
    [DllImport(Library, EntryPoint = "root_cleanup", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void bns(std.NativeBlock16_37* A_0, std.ko* A_1);
    [DllImport(Library, EntryPoint = "root_cleanup", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void baw(std.NativeBlock16_44* A_0, std.en* A_1);
    [DllImport(Library, EntryPoint = "root_cleanup", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void aye(std.NativeBlock16_45* A_0, std.de* A_1);
    [DllImport(Library, EntryPoint = "root_cleanup", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void bsm(std.NativeBlock16_41* A_0, std.nb* A_1);
    /// <summary>
    /// This one-argument form takes the signal root itself. Handlers registered under the root
    /// through Connect remain in BridgeGlue's handler table unless Disconnect ran first.
    /// </summary>
    [DllImport(Library, EntryPoint = "root_cleanup", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void bhj(ModalContextRootBridgeNative* A_0);
    [DllImport(Library, EntryPoint = "root_cleanup", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void bac(MessageRootBridgeNative* A_0);
    [DllImport(Library, EntryPoint = "root_cleanup", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void brx(NativeSignalHandle* A_0);
    /// <summary>
    /// Takes an untyped pointer, so this one binding frees roots of both sizes; the ulong is passed
    /// to bridge_delete as given.
    /// </summary>
    [DllImport(Library, EntryPoint = "bridge_delete", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void delete(void* A_0, ulong A_1);

    // signal handlers' native halves: create, destroy, the signal their links connect to, and the
    // native side of connecting to and disconnecting from a signal root
    [DllImport(Library, EntryPoint = "handler_new", CallingConvention = CallingConvention.Cdecl)]
    internal static extern std.NativeBlock16_117* bkp(std.NativeBlock16_97* A_0);
    /// <summary>
    /// handler_new builds a handler's native half from a source block: the modal context manager
    /// block gives NativeBlock16_117, the message router block NativeBlock16_119, and the process
    /// monitor block NativeBlock16_116. That half is the instance passed to Connect, Disconnect and
    /// handler_signal.
    /// </summary>
    [DllImport(Library, EntryPoint = "handler_new", CallingConvention = CallingConvention.Cdecl)]
    internal static extern std.NativeBlock16_119* bdv(std.NativeBlock16_100* A_0);
    [DllImport(Library, EntryPoint = "handler_new", CallingConvention = CallingConvention.Cdecl)]
    internal static extern std.NativeBlock16_116* bva(std.NativeBlock16_96* A_0);
    /// <summary>
    /// Frees a native half from the matching handler_new binding. Disconnect reads the half's first
    /// 8 bytes to build its key, so it has to run before this.
    /// </summary>
    [DllImport(Library, EntryPoint = "handler_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void bkr(std.NativeBlock16_117* A_0);
    [DllImport(Library, EntryPoint = "handler_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void bdx(std.NativeBlock16_119* A_0);
    [DllImport(Library, EntryPoint = "handler_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void bvc(std.NativeBlock16_116* A_0);
    /// <summary>
    /// Returns the signal inside a handler's native half. NativeBlock64_57 is what
    /// ModalContexts_Connect takes, just as NativeBlock64_59 pairs with Messages_Connect and
    /// NativeBlock64_58 with Processes_Connect.
    /// </summary>
    [DllImport(Library, EntryPoint = "handler_signal", CallingConvention = CallingConvention.Cdecl)]
    internal static extern std.NativeBlock64_57* ModalContextManager_SignalHandler_ModalContexts(std.NativeBlock16_117* A_0);
    [DllImport(Library, EntryPoint = "handler_signal", CallingConvention = CallingConvention.Cdecl)]
    internal static extern std.NativeBlock64_59* MessageRouter_SignalHandler_Messages(std.NativeBlock16_119* A_0);
    [DllImport(Library, EntryPoint = "handler_signal", CallingConvention = CallingConvention.Cdecl)]
    internal static extern std.NativeBlock64_58* ProcessMonitor_SignalHandler_Processes(std.NativeBlock16_116* A_0);
    /// <summary>
    /// Called only from Connect, after the handler is already in BridgeGlue's table.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    private static extern void handler_connect(void* root, void* instance);
    /// <summary>
    /// Called only from Disconnect, after the table entry has been removed.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    private static extern void handler_disconnect(void* root, void* instance);

    // signal links: connect a link to a signal with the callbacks it calls, and free it
    [DllImport(Library, EntryPoint = "link_new", CallingConvention = CallingConvention.Cdecl)]
    internal static extern bridge.aj.SignalLinkAltNative* ModalContexts_Connect(std.NativeBlock64_57* A_0, bridge.aj.SignalLinkAltDelegateHolder.Delegate A_1, SignalLinkAlt.CompleteDelegate A_2, bridge.aj.CommonSignalLinkHelper.NativeErrorDelegate A_3);
    /// <summary>
    /// The three delegates are marshaled as native function pointers. The runtime keeps such a
    /// delegate alive only for the duration of the call, so whoever connects must hold the delegate
    /// objects for as long as the returned link can call them.
    /// </summary>
    [DllImport(Library, EntryPoint = "link_new", CallingConvention = CallingConvention.Cdecl)]
    internal static extern bridge.ak.SignalLinkNative* Messages_Connect(std.NativeBlock64_59* A_0, bridge.ak.SignalLinkDelegateHolder.Delegate A_1, SignalLink.CompleteDelegate A_2, bridge.ak.CommonSignalLinkHelper.NativeErrorDelegate A_3);
    /// <summary>
    /// Each link kind's next-value delegate takes the value its signal carries: an EModalContext, a
    /// Message pointer, or, here, a NativeBlock16_106 pointer.
    /// </summary>
    [DllImport(Library, EntryPoint = "link_new", CallingConvention = CallingConvention.Cdecl)]
    internal static extern bridge.al.NativeSignalLink* Processes_Connect(std.NativeBlock64_58* A_0, bridge.al.LinkDelegates.Delegate A_1, SignalLinkBase.CompleteDelegate A_2, bridge.al.CommonSignalLinkHelper.NativeErrorDelegate A_3);
    /// <summary>
    /// This binding is untyped on both ends: it takes the void* signal from
    /// ProgressSignaler_States, returns the link as void*, and reuses the process links' complete
    /// and error delegate types.
    /// </summary>
    [DllImport(Library, EntryPoint = "link_new", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void* ProgressState_Connect(void* A_0, Galsafen.Progress.ProgressSignaler.StateDelegate A_1, SignalLinkBase.CompleteDelegate A_2, bridge.al.CommonSignalLinkHelper.NativeErrorDelegate A_3);
    /// <summary>
    /// Frees a link made by ModalContexts_Connect; beb and bvh do the same for the Messages and
    /// Processes links.
    /// </summary>
    [DllImport(Library, EntryPoint = "link_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void bkv(bridge.aj.SignalLinkAltNative* A_0);
    [DllImport(Library, EntryPoint = "link_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void beb(bridge.ak.SignalLinkNative* A_0);
    [DllImport(Library, EntryPoint = "link_free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void bvh(bridge.al.NativeSignalLink* A_0);
    /// <summary>
    /// Returns the exception's message text as a native char pointer; only
    /// ConvertExceptionPtrToException reads it.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr exception_what(std.exception_ptr* A_0);

    // package definition, session settings, terminology, modal contexts, progress signalers
    [DllImport(Library, EntryPoint = "package_is_feature_enabled", CallingConvention = CallingConvention.Cdecl)]
    internal static extern int PackageDefinition_IsFeatureEnabled(std.NativeBlock16_103* A_0, string feature);
    /// <summary>
    /// With no CharSet given, the string arguments are marshaled as narrow, null-terminated char
    /// strings, and the IntPtr result is turned into text with String.
    /// </summary>
    [DllImport(Library, EntryPoint = "package_get_value", CallingConvention = CallingConvention.Cdecl)]
    internal static extern IntPtr PackageDefinition_GetValue(std.NativeBlock16_103* A_0, string valueFeature);
    /// <summary>
    /// The number comes back through the out parameter, and the int return is a separate result;
    /// the double form below works the same way.
    /// </summary>
    [DllImport(Library, EntryPoint = "package_get_value_as_int", CallingConvention = CallingConvention.Cdecl)]
    internal static extern int PackageDefinition_GetValueAsInt(std.NativeBlock16_103* A_0, string valueFeature, out int value);
    [DllImport(Library, EntryPoint = "package_get_value_as_double", CallingConvention = CallingConvention.Cdecl)]
    internal static extern int PackageDefinition_GetValueAsDouble(std.NativeBlock16_103* A_0, string valueFeature, out double value);
    /// <summary>
    /// which selects the setting to read and is passed to the native side unchanged; the pointer it
    /// returns is read with String.
    /// </summary>
    [DllImport(Library, EntryPoint = "session_string", CallingConvention = CallingConvention.Cdecl)]
    internal static extern IntPtr SessionSettings_String(std.NativeBlock16_105* A_0, int which);
    [DllImport(Library, EntryPoint = "session_lang_id", CallingConvention = CallingConvention.Cdecl)]
    internal static extern uint SessionSettings_LangID(std.NativeBlock16_105* A_0);
    [DllImport(Library, EntryPoint = "terminology_language_id", CallingConvention = CallingConvention.Cdecl)]
    internal static extern uint ResourceTerminologyManager_GetLanguageId(std.NativeBlock16_99* A_0);
    /// <summary>
    /// Both strings are marshaled as narrow char strings, and the IntPtr result is read back with
    /// String.
    /// </summary>
    [DllImport(Library, EntryPoint = "terminology_std_string", CallingConvention = CallingConvention.Cdecl)]
    internal static extern IntPtr ResourceTerminologyManager_LoadStdString(std.NativeBlock16_99* A_0, string source, string sId);
    /// <summary>
    /// The entry delegate is called from native code. The marshaler keeps it alive for this call
    /// only, so a load that calls back only while loading needs no extra reference.
    /// </summary>
    [DllImport(Library, EntryPoint = "terminology_dictionary", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void ResourceTerminologyManager_LoadDictionary(std.NativeBlock16_99* A_0, string assemblyName, ResourceTerminologyManager.EntryDelegate entry);
    /// <summary>
    /// Entering a modal context yields a NativeBlock16_94, the type that WrapModalContextScope
    /// wraps and that bnn and bnp copy and free.
    /// </summary>
    [DllImport(Library, EntryPoint = "modal_enter", CallingConvention = CallingConvention.Cdecl)]
    internal static extern std.NativeBlock16_94* ModalContextManager_EnterModalContext(std.NativeBlock16_97* A_0, int modalContext);
    /// <summary>
    /// action is passed unchanged to both process_can and process_do, so the same value asks
    /// whether an action is possible and also performs it.
    /// </summary>
    [DllImport(Library, EntryPoint = "process_can", CallingConvention = CallingConvention.Cdecl)]
    internal static extern int ProgressSignaler_Can(std.NativeBlock16_106* A_0, int action);
    [DllImport(Library, EntryPoint = "process_do", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void ProgressSignaler_Do(std.NativeBlock16_106* A_0, int action);
    /// <summary>
    /// The void* result is the signal that ProgressState_Connect takes.
    /// </summary>
    [DllImport(Library, EntryPoint = "process_states", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void* ProgressSignaler_States(std.NativeBlock16_106* A_0);

    /// <summary>
    /// The native message is copied into a managed string and becomes the message of a plain
    /// Exception, so the native exception type is lost. If exception_what returns IntPtr.Zero,
    /// PtrToStringAnsi gives null and Exception uses its default message.
    /// </summary>
    internal static Exception ConvertExceptionPtrToException(std.exception_ptr* A_0) => new Exception(Marshal.PtrToStringAnsi(exception_what(A_0)));

    /// <summary>
    /// Copies a native char string into a managed string; IntPtr.Zero yields null rather than an
    /// empty string.
    /// </summary>
    internal static string String(IntPtr A_0) => Marshal.PtrToStringAnsi(A_0);

    // typemap Wrap / GetWrapper with their wrapper roots
    internal static IPackageDefinition bph(bridge.types.NativeLinkHandle* A_0, std.NativeBlock16_103* A_1) => BridgeGlue.Wrap<IPackageDefinition>(A_0, A_1, p => new PackageDefinition((std.NativeBlock16_103*)p));
    /// <summary>
    /// bph always builds a new wrapper and stores it in the root's cache, replacing any earlier
    /// entry; bpi looks the object up first and builds only on a miss. The key is the root address
    /// plus the first 8 bytes of the block, so two sp_copy copies of one object share a key, and a
    /// lookup can return a wrapper built on the other copy.
    /// </summary>
    internal static IPackageDefinition bpi(bridge.types.NativeLinkHandle* A_0, std.NativeBlock16_103* A_1) => BridgeGlue.GetWrapper<IPackageDefinition>(A_0, A_1, p => new PackageDefinition((std.NativeBlock16_103*)p));
    /// <summary>
    /// The cache holds wrappers through WeakReference, so once nothing else holds a wrapper it can
    /// be collected and the next lookup builds a new one. The dead entry stays in the dictionary
    /// until it is replaced.
    /// </summary>
    internal static ISessionSettings WrapSessionSettings(bridge.types.NativeSessionHandle* A_0, std.NativeBlock16_105* A_1) => BridgeGlue.Wrap<ISessionSettings>(A_0, A_1, p => new SessionSettings((std.NativeBlock16_105*)p));
    internal static ISessionSettings GetSessionSettingsWrapper(bridge.types.NativeSessionHandle* A_0, std.NativeBlock16_105* A_1) => BridgeGlue.GetWrapper<ISessionSettings>(A_0, A_1, p => new SessionSettings((std.NativeBlock16_105*)p));
    internal static IResourceTerminologyManager WrapResourceTerminologyManager(bridge.types.NativeTerminologyHandle* A_0, std.NativeBlock16_99* A_1) => BridgeGlue.Wrap<IResourceTerminologyManager>(A_0, A_1, p => new ResourceTerminologyManager((std.NativeBlock16_99*)p));
    /// <summary>
    /// GetWrapper checks the cache and calls Wrap under two separate locks. If two threads miss
    /// together, each builds a wrapper, and the one stored last stays cached.
    /// </summary>
    internal static IResourceTerminologyManager GetResourceTerminologyManagerWrapper(bridge.types.NativeTerminologyHandle* A_0, std.NativeBlock16_99* A_1) => BridgeGlue.GetWrapper<IResourceTerminologyManager>(A_0, A_1, p => new ResourceTerminologyManager((std.NativeBlock16_99*)p));
    internal static IModalContextManager WrapModalContextManager(bridge.types.ModalContextManagerBridgeNative* A_0, std.NativeBlock16_97* A_1) => BridgeGlue.Wrap<IModalContextManager>(A_0, A_1, p => new ModalContextManager((std.NativeBlock16_97*)p));
    internal static IModalContextManager GetModalContextManagerWrapper(bridge.types.ModalContextManagerBridgeNative* A_0, std.NativeBlock16_97* A_1) => BridgeGlue.GetWrapper<IModalContextManager>(A_0, A_1, p => new ModalContextManager((std.NativeBlock16_97*)p));
    internal static IModalContextScope WrapModalContextScope(bridge.types.NativePackageHandle* A_0, std.NativeBlock16_94* A_1) => BridgeGlue.Wrap<IModalContextScope>(A_0, A_1, p => new ModalContextScope((std.NativeBlock16_94*)p));
    internal static IModalContextScope GetModalContextScopeWrapper(bridge.types.NativePackageHandle* A_0, std.NativeBlock16_94* A_1) => BridgeGlue.GetWrapper<IModalContextScope>(A_0, A_1, p => new ModalContextScope((std.NativeBlock16_94*)p));
    internal static IMessageRouter WrapMessageRouter(bridge.types.MessageRouterBridgeNative* A_0, std.NativeBlock16_100* A_1) => BridgeGlue.Wrap<IMessageRouter>(A_0, A_1, p => new MessageRouter((std.NativeBlock16_100*)p));
    internal static IMessageRouter GetMessageRouterWrapper(bridge.types.MessageRouterBridgeNative* A_0, std.NativeBlock16_100* A_1) => BridgeGlue.GetWrapper<IMessageRouter>(A_0, A_1, p => new MessageRouter((std.NativeBlock16_100*)p));
    internal static IMessageData WrapMessageData(bridge.types.MessageDataBridgeNative* A_0, std.NativeBlock16_101* A_1) => BridgeGlue.Wrap<IMessageData>(A_0, A_1, p => new MessageData((std.NativeBlock16_101*)p));
    internal static IMessageData GetMessageDataWrapper(bridge.types.MessageDataBridgeNative* A_0, std.NativeBlock16_101* A_1) => BridgeGlue.GetWrapper<IMessageData>(A_0, A_1, p => new MessageData((std.NativeBlock16_101*)p));
    /// <summary>
    /// Example: WrapProcessMonitor(r, a) followed by GetProcessMonitorWrapper(r, b), where a and b
    /// start with the same 8 bytes, returns the wrapper made from a. With a different root r2, the
    /// lookup misses and a new wrapper is made from b.
    /// </summary>
    internal static IProcessMonitor WrapProcessMonitor(bridge.types.NativeProcessHandle* A_0, std.NativeBlock16_96* A_1) => BridgeGlue.Wrap<IProcessMonitor>(A_0, A_1, p => new ProcessMonitor((std.NativeBlock16_96*)p));
    internal static IProcessMonitor GetProcessMonitorWrapper(bridge.types.NativeProcessHandle* A_0, std.NativeBlock16_96* A_1) => BridgeGlue.GetWrapper<IProcessMonitor>(A_0, A_1, p => new ProcessMonitor((std.NativeBlock16_96*)p));

    // signal handlers connected in the signal roots
    internal static object FindModalContextManagerSignalHandler(ModalContextRootBridgeNative* A_0, std.NativeBlock16_97* A_1) => BridgeGlue.GetSignalHandler<ModalContextManager_SignalHandler>(A_0, A_1);
    /// <summary>
    /// Find looks up by the source block (here NativeBlock16_100), but Connect registered the
    /// handler under the handler's native half (NativeBlock16_119). The two match only when both
    /// start with the same 8 bytes; otherwise the result is null.
    /// </summary>
    internal static object FindMessageRouterSignalHandler(MessageRootBridgeNative* A_0, std.NativeBlock16_100* A_1) => BridgeGlue.GetSignalHandler<MessageRouter_SignalHandler>(A_0, A_1);
    /// <summary>
    /// The cast inside GetSignalHandler happens in all three Find methods; only this one also
    /// returns the typed handler instead of object.
    /// </summary>
    internal static ProcessMonitor_SignalHandler FindProcessMonitorSignalHandler(NativeSignalHandle* A_0, std.NativeBlock16_96* A_1) => BridgeGlue.GetSignalHandler<ProcessMonitor_SignalHandler>(A_0, A_1);
    /// <summary>
    /// Each Connect wrapper ties the handler type to the root kind, so the entry that the matching
    /// Find method later reads has the type its cast expects.
    /// </summary>
    internal static void ConnectModalContextManagerSignalHandler(ModalContextRootBridgeNative* A_0, std.NativeBlock16_117* A_1, ModalContextManager_SignalHandler A_2) => Connect(A_0, A_1, A_2);
    internal static void ConnectMessageRouterSignalHandler(MessageRootBridgeNative* A_0, std.NativeBlock16_119* A_1, MessageRouter_SignalHandler A_2) => Connect(A_0, A_1, A_2);
    internal static void ConnectProcessMonitorSignalHandler(NativeSignalHandle* A_0, std.NativeBlock16_116* A_1, ProcessMonitor_SignalHandler A_2) => Connect(A_0, A_1, A_2);
    /// <summary>
    /// Disconnect reads the first 8 bytes of the native half to build the key, so it must run
    /// before the half is freed with bkr, bdx or bvc.
    /// </summary>
    internal static void DisconnectModalContextManagerSignalHandler(ModalContextRootBridgeNative* A_0, std.NativeBlock16_117* A_1) => Disconnect(A_0, A_1);
    internal static void DisconnectMessageRouterSignalHandler(MessageRootBridgeNative* A_0, std.NativeBlock16_119* A_1) => Disconnect(A_0, A_1);
    internal static void DisconnectProcessMonitorSignalHandler(NativeSignalHandle* A_0, std.NativeBlock16_116* A_1) => Disconnect(A_0, A_1);

    /// <summary>
    /// A second Connect with the same root and the same leading 8 bytes replaces the stored
    /// handler, because AddHandler assigns by key.
    /// </summary>
    private static void Connect(void* root, void* instance, object handler)
    {
        // The handler is registered before the native connect, so it can already be found by the
        // time the native root holds the instance.
        BridgeGlue.AddHandler(root, instance, handler);
        handler_connect(root, instance);
    }

    /// <summary>
    /// Removing a key that is not present does nothing, so a repeated Disconnect leaves the table
    /// unchanged, although handler_disconnect still runs.
    /// </summary>
    private static void Disconnect(void* root, void* instance)
    {
        // The entry is removed first, so between these two calls the Find methods return null
        // while the native root still holds the instance.
        BridgeGlue.RemoveHandler(root, instance);
        handler_disconnect(root, instance);
    }
}
