/*
 * Declares the native entry points of the Library DLL and a few kernel32 calls, and wraps them in
 * small managed helpers that take raw pointers. Sized allocators check a count against ulong
 * overflow before multiplying, then send large blocks to bgo and small ones to @new. Stream
 * writers, a padding formatter and lazily created shared objects held in Module1 fields sit on top
 * of these imports. Factory helpers construct objects in a fixed-size block and free the block if
 * construction throws. The tail handles module load and unload: an error message held through a
 * GCHandle, the counter bdx raised during load and lowered on unload or failure, an unload handler
 * gated by ExitInProgress, and exit tables of 32 encoded entries guarded by a monitor on a managed
 * handle whose life follows AtexitNestingCount.
 */
using System;
using CrtImplementationDetails;
using ATL;
using log4xv;
using std;
using db.data.sfr;
using utl;
using System.Threading;
using log4xv.helpers;
using System.Diagnostics;
using System.Security;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

internal partial class Module1
{
    /// <summary>The native database layer (stand-in: stubs/native/dbsfr).</summary>
    internal const string Library = "dbsfr";

    /// <summary>
    /// OnDomainUnload sets this to 1 with Interlocked.Exchange, so only the call that finds 0 runs
    /// the exit callbacks. ResetExitProgressFlag puts it back to 0. FixedAddressValueType keeps
    /// each of these statics at one address for the life of the domain, so a native pointer to the
    /// field stays valid.
    /// </summary>
    [FixedAddressValueType]
    internal static int ExitInProgress;

    /// <summary>
    /// ResetInitProgress sets this back to Progress.NotStarted. UninitProgress, LoaderProgress and
    /// CleanupProgress below each have their own reset method that works the same way.
    /// </summary>
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress InitProgress;

    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress UninitProgress;

    /// <summary>
    /// OnDomainUnload returns without doing anything while this is 0, whatever ExitInProgress
    /// holds. ResetExitState clears it.
    /// </summary>
    [FixedAddressValueType]
    internal static int ExitHandlerRegistered;

    /// <summary>
    /// Cleared by ClearModuleLoaded. No method shown here sets it to true.
    /// </summary>
    [FixedAddressValueType]
    internal static bool ModuleLoaded;

    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress LoaderProgress;

    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress CleanupProgress;

    /// <summary>
    /// _initatexit_app_domain sets this equal to __onexitbegin_app_domain. A new table therefore
    /// starts empty, with end and begin at the same slot.
    /// </summary>
    [FixedAddressValueType]
    internal unsafe static delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// Raw GCHandle value, or null when there is no handle. GetManagedHandleValue turns it back
    /// into a GCHandle with GCHandle.FromIntPtr. SetManagedHandleValue clears it before allocating
    /// a new one.
    /// </summary>
    [FixedAddressValueType]
    internal unsafe static void* ManagedHandleValue;

    /// <summary>
    /// Counts IncrementAtexitDepth calls that DecrementAtexitDepth has not yet matched. The managed
    /// handle is freed when the count falls back to 0. Both changes are plain ++ and --, not
    /// Interlocked operations.
    /// </summary>
    [FixedAddressValueType]
    internal static int AtexitNestingCount;

    /// <summary>
    /// Capacity of the app-domain table, counted in entries. It is set to 32 because the 256-byte
    /// block holds 32 eight-byte function pointers.
    /// </summary>
    [FixedAddressValueType]
    internal static ulong __exit_list_size_app_domain;

    /// <summary>
    /// Start of the app-domain table, stored in the encoded form that EncodePointer returns. The
    /// value has to go through DecodePointer before it can be dereferenced.
    /// </summary>
    [FixedAddressValueType]
    internal unsafe static delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// Reverses EncodePointer. Any table pointer in the atexit fields is stored encoded and is only
    /// usable after it passes through here.
    /// </summary>
    [DllImport("KERNEL32.dll")]
    [SecurityCritical]
    [SuppressUnmanagedCodeSecurity]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    public static extern unsafe void* DecodePointer([In] void* _Ptr);

    /// <summary>
    /// The two atexit initializers use this to store their table pointers. The encoding uses a
    /// per-process value, so a stored pointer is meaningless outside this process and is not a
    /// direct address even inside it.
    /// </summary>
    [DllImport("KERNEL32.dll")]
    [SuppressUnmanagedCodeSecurity]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    public static extern unsafe void* EncodePointer([In] void* _Ptr);

    /// <summary>
    /// Every import from here on binds to Library with the cdecl convention. Most also set
    /// SetLastError, so Marshal.GetLastWin32Error reports the error code left by the native call.
    /// Imports without it, such as DeallocateBlock and both delete overloads, do not capture that
    /// code.
    /// </summary>
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* __std_type_info_name(__std_type_info_data* p0, __type_info_node* p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe av* GetLogFileNames(LogFileCollection* p0, av* p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxQueryExceptionSize();

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxDetectRethrow(void* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    /// <summary>
    /// Takes the byte count as a 64-bit ulong, matching size_t on a 64-bit process. By the C
    /// contract, source and destination may overlap.
    /// </summary>
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* memmove(void* p0, void* p1, ulong p2);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseCString(sbyte* p0);

    /// <summary>
    /// Marked PreserveSig and without SetLastError: no last-error value is captured after this
    /// call.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void DeallocateBlock(void* p0, ulong p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void __std_exception_destroy(__std_exception_data* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    /// <summary>
    /// Small-block path of every Allocate* helper below. Those helpers reach it only with a nonzero
    /// byte count under 4096.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void* @new(ulong p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _invalid_parameter_noinfo_noreturn();

    /// <summary>
    /// Sized delete. Callers pass the same byte count they allocated with: 232 in CreateImgWebDb,
    /// 96 in CreateDbVolumes and 16 in DestroyIqNode.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void delete(void* p0, ulong p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void AssignRange(dy* p0, char* p1, char* p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe char* GetRawBuffer(dy* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void AppendRange(dy* p0, char* p1, char* p2, char* p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe char* GetBeginPointer(dy* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe char* GetEndPointer(dy* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe char* GetDataPointer(dy* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe dy* CloneString(dy* p0);

    /// <summary>
    /// WriteValue is overloaded on ulong, bool, int and uint. The Write* helpers further down pick
    /// an overload by casting the value they read, so the cast decides which native function runs.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe el* WriteValue(el* p0, ulong p1);

    /// <summary>
    /// U1 passes the bool as one byte, 0 or 1. Without it the marshaller would send a 4-byte Win32
    /// BOOL.
    /// </summary>
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe el* WriteValue(el* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    /// <summary>
    /// U2 makes the return a 2-byte UTF-16 unit. Under the default ANSI character set a char would
    /// marshal as one byte.
    /// </summary>
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U2)]
    internal static extern unsafe char PeekChar(er* p0, sbyte p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U2)]
    internal static extern unsafe char ReadChar(er* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe locale* CombineLocales(er* p0, locale* p1, locale* p2);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe el* WriteFormatted(el* p0, dy* p1, [MarshalAs(UnmanagedType.U1)] bool p2, int p3);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe er* SkipWhitespace(er* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe dy* GetStreamBuffer(er* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void SetStreamFlag(er* p0, int p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe el* FlushOutput(el* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void ClearOutput(el* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe el* GetStreamState(er* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void SetStreamFlagState(er* p0, int p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    /// <summary>
    /// Both the argument and the return are forced to 2-byte UTF-16 units, so characters outside
    /// the ANSI range pass through unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U2)]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe char WriteChar(er* p0, [MarshalAs(UnmanagedType.U2)] char p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long CopyChars(dy* p0, char* p1, long p2);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetIosFlags(ios_base* p0, int p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int SetIosPrecision(ios_base* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe long SetIosWidth(ios_base* p0, long p1);

    /// <summary>
    /// The one-byte U1 return matches a native bool. The plain int-returning imports elsewhere
    /// follow the Win32 BOOL style instead.
    /// </summary>
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool IsIosGood(ios_base* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool IsLocaleAvailable();

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe locale* ImbueLocale(ios_base* p0, locale* p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void EndOutputLine(el* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void ClearInputState(er* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe long SetIosOffset(ios_base* p0, long p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe long GetIosOffset(ios_base* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int GetIosPrecision(ios_base* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe sbyte ClassifyCharWithMask(ec* p0, [MarshalAs(UnmanagedType.U2)] char p1, sbyte p2);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void* __RTDynamicCast(void* p0, int p1, void* p2, void* p3, int p4);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe SingleCont* CreateSingleContext();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void ReleaseLock(CLock* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe CSection* CreateCriticalSectionHandle();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe CLock* AcquireLock(CLock* p0, CSection* p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U2)]
    internal static extern unsafe char ClassifyChar(ec* p0, sbyte p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe _Lockit* LockLocaleMutex(_Lockit* p0, int p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void UnlockLocaleMutex(_Lockit* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ulong GetLocaleIdValue(locale.id* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe locale._Locimp* CreateLocaleImpl();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool IsCharInClass(ec* p0, short p1, [MarshalAs(UnmanagedType.U2)] char p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe ulong GetFacetIndex(locale.facet** p0, locale* p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe locale._Locimp* CreateDefaultLocaleImpl([MarshalAs(UnmanagedType.U1)] bool p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ushort GetCharMask(dy* p0, [MarshalAs(UnmanagedType.U2)] char p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void SetStringSize(dy* p0, int p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ResizeString(dy* p0, int p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* GetStringBegin(dy* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe char* GetStringEnd(dy* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ClearString(dy* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseWriteLock(CWLock* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CWLock* AcquireWriteLock(CWLock* p0, CRWSection* p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void WriteLogEntry(Logger* p0, au* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void ReleaseReadLock(CRWSection* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe CRWSection* AcquireReadLock(CRWSection* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __std_type_info_compare(__std_type_info_data* p0, __std_type_info_data* p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool IsStringEmpty(gr* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void AssignRangeWithCount(dy* p0, char* p1, char* p2, char* p3);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe el* WriteValue(el* p0, int p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool HasIosError(ios_base* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe lconv* GetNumericConvention(_Locinfo* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* GetCollateName(_Locinfo* p0);

    /// <summary>
    /// Takes an element count and an element size. C calloc zero-fills the block and returns null
    /// when it cannot allocate.
    /// </summary>
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* calloc(ulong p0, ulong p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void ShutdownLocale();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe sbyte* GetLocaleNameChars(_Locinfo* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe locale* GetClassicLocale();

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe locale.facet* AddFacetRef(locale.facet* p0, ulong p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe _Cvtvec* InitCvtVec(_Locinfo* p0, _Cvtvec* p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe _Locinfo* InitLocInfo(_Locinfo* p0, sbyte* p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe sbyte* GetMessageCatalog(gb* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FreeLocInfo(_Locinfo* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseFacet(locale.facet* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void free(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe int _Mbrtowc(char* p0, sbyte* p1, ulong p2, _Mbstatet* p3, _Cvtvec* p4);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* GetStringPointer(dy* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void FlushStreamBuffer(el* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool WriteElementStart(CSAXWriter* p0, NativeHandle* p1);

    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool FinishXmlWriter(CSAXWriter* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool WriteStartElement(CSAXWriter* p0, au* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool WriteElementValue(CSAXWriter* p0, au* p1, au* p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool WriteAttributeFlagged(CSAXWriter* p0, au* p1, CSAXWriter.EAttributeFlag p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool IsWriterOpen(CSAXWriter* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void CloseWriter(CSAXWriter* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe CSAXWriter* OpenWriterOnStream(CSAXWriter* p0, IStream* p1, xv.xml.Encoding p2, [MarshalAs(UnmanagedType.U1)] bool p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe long _wtoi64(char* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int _wtoi(char* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe char* GetStringData(gr* p0);

    /// <summary>
    /// Compares two null-terminated wide strings without regard to case. A negative, zero or
    /// positive result gives their order, with 0 meaning equal.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe int _wcsicmp(char* p0, char* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe NativeHandle* AppendString(NativeHandle* p0, char* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe NativeHandle* PrependString(NativeHandle* p0, char* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe NativeHandle* AppendStringObject(NativeHandle* p0, NativeHandle* p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe NativeHandle* PrependStringObject(NativeHandle* p0, NativeHandle* p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseStringBuffer(gr* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe gr* AttachStringManager(gr* p0, IAtlStringMgr* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe IAtlStringMgr* AfxGetStringManager();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe NativeHandle* InitString(NativeHandle* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DetachStringBuffer(gr* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void DestroyStringObject(NativeHandle* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void LogInfoMessage(Logger* p0, au* p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe NativeHandle* osCreatePath(NativeHandle* p0, char* p1, char* p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe char* ssnGetDataDir(int p0);

    /// <summary>
    /// This and the COM-module imports below are PreserveSig without SetLastError, like
    /// DeallocateBlock.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe int SetCriticalSectionSpinCount(_RTL_CRITICAL_SECTION* p0, uint p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe CAtlComModule* CreateComModule(CAtlComModule* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void InitComModule(CAtlComModule* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void TermComModule(CAtlComModule* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void AfxThrowMemoryException();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern void AfxThrowOleException(int p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern uint GetLastError();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void delete(void* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void EnterCriticalSection(_RTL_CRITICAL_SECTION* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void LeaveCriticalSection(_RTL_CRITICAL_SECTION* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LockSyncObject(CSyncObject* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe int lstrlenW(char* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int osAppendBackslash(char* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int osRemoveDir(char* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void LogErrorMessage(Logger* p0, au* p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetStringLength(gr* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe int GetStringCapacity(gr* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void SetStringLength(gr* p0, int p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* GetStringBufferAt(gr* p0, int p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int osMakeDir(char* p0);

    /// <summary>
    /// The Win32 shell file operation returns 0 on success. A nonzero value is its own error code,
    /// not a GetLastError value.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe int SHFileOperationW(_SHFILEOPSTRUCTW* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int osDeleteBackslash(char* p0);

    /// <summary>
    /// p2 is the destination size in characters, including the terminating null, so at most p2 - 1
    /// characters are copied.
    /// </summary>
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe char* lstrcpynW(char* p0, char* p1, int p2);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long osGetDirSize(char* p0);

    /// <summary>
    /// The Win32 call removes only an empty directory and returns nonzero on success.
    /// </summary>
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int RemoveDirectoryW(char* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void CloseFileFind(CFileFind* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int FileHandleIsValid(uint p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int DeleteFileW(char* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe NativeHandle* GetFileName(CFileFind* p0, NativeHandle* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe int IsDirectoryFind(CFileFind* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FindNext(CFileFind* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FindFirst(CFileFind* p0, char* p1, uint p2);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FindClose(CFileFind* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe CFileFind* CreateFileFind(CFileFind* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int osExistsDir(char* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe int IsLocked(CSingleLock* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe CSingleLock* LockSingle(CSingleLock* p0, CSyncObject* p1, int p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe CSyncObject* CreateSyncObject(CSyncObject* p0, char* p1);

    /// <summary>
    /// Returns nonzero on success. p1 is how many times a waiting thread spins before it blocks.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe int InitializeCriticalSectionAndSpinCount(_RTL_CRITICAL_SECTION* p0, uint p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FormatStringWide(NativeHandle* p0, char* p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int ReplaceStringBuffer(NativeHandle* p0, char* p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe NativeHandle* SubstringObject(NativeHandle* p0, NativeHandle* p1, int p2);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe IAtlStringMgr* GetStringManagerOf(NativeHandle* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe NativeHandle* InitStringWithManager(NativeHandle* p0, IAtlStringMgr* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void ReplaceSubstring(gr* p0, char* p1, int p2, char* p3, int p4);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe el* WriteValue(el* p0, uint p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CZipString* GetZipEntryName(CZipArchive* p0, CZipString* p1, int p2, [MarshalAs(UnmanagedType.U1)] bool p3);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int _wremove(char* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool AddZipFile(CZipArchive* p0, char* p1, int p2, [MarshalAs(UnmanagedType.U1)] bool p3, int p4, uint p5);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe bool AddZipEntry(CZipArchive* p0, char* p1, int p2, ulong p3);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void CloseZipArchive(CZipArchive* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe CZipArchive* OpenZipArchive(CZipArchive* p0);

    /// <summary>
    /// Writes the exit code of the process handle p0 through p1 and returns nonzero on success.
    /// </summary>
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetExitCodeProcess(void* p0, uint* p1);

    /// <summary>
    /// p1 is a timeout in milliseconds. The return value tells a signalled object apart from a
    /// timeout or a failure.
    /// </summary>
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint WaitForSingleObject(void* p0, uint p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CloseHandle(void* p0);

    /// <summary>
    /// The ten-argument Win32 process launch. p1 must point to a writable buffer, because the call
    /// may change the command line in place.
    /// </summary>
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CreateProcessW(char* p0, char* p1, _SECURITY_ATTRIBUTES* p2, _SECURITY_ATTRIBUTES* p3, int p4, uint p5, void* p6, char* p7, _STARTUPINFOW* p8, _PROCESS_INFORMATION* p9);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int osExistsFile(char* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ssnGetExeDir(char* p0, uint p1);

    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe uint iniGetString(char* p0, char* p1, char* p2, char* p3, uint p4, char* p5, HINSTANCE__* p6, int* p7);

    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int IsNumericString(char* p0);

    /// <summary>
    /// p1 is the buffer size in wide characters. The result is the number of characters written, or
    /// 0 when the formatted text did not fit.
    /// </summary>
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ulong wcsftime(char* p0, ulong p1, char* p2, tm* p3);

    /// <summary>
    /// Fills the tm structure from the 64-bit time at p1 and returns 0 on success.
    /// </summary>
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int _localtime64_s(tm* p0, long* p1);

    /// <summary>
    /// Returns the current time as 64-bit seconds since the Unix epoch. It also stores the value
    /// through p0 when p0 is not null.
    /// </summary>
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long _time64(long* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe NativeHandle* GetFileTitle(CFileFind* p0, NativeHandle* p1);

    /// <summary>
    /// FindExtensionIndex relies on this returning either a pointer to the last extension's dot or
    /// a pointer to the terminating null.
    /// </summary>
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* PathFindExtensionW(char* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe NativeHandle* CloneStringObject(NativeHandle* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe long osGetDiskFreeSpace(char* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe NativeHandle* osAppendBackslashStr(NativeHandle* p0, NativeHandle* p1);

    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int osDeleteFileEx(char* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe int osRemoveDirAndSubDirs(char* p0, int p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LogMessage(Logger* p0, au* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe NativeHandle* GetFileDirectory(CFileFind* p0, NativeHandle* p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe NativeHandle* SubstringRange(NativeHandle* p0, uint p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe int osMakeDirEx(char* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int osIsAbsPath(char* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int osIsUNCPath(char* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe NativeHandle* ComposeString(NativeHandle* p0, int p1, char* p2, char* p3, int p4);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint appGetProfileInt(char* p0, char* p1, int p2, char* p3, HINSTANCE__* p4);

    /// <summary>
    /// Returns nonzero on success. SetLastError is on, so the reason for a failure can be read
    /// afterwards.
    /// </summary>
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CreateDirectoryW(char* p0, _SECURITY_ATTRIBUTES* p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe NativeHandle* FormatStringObject(NativeHandle* p0, NativeHandle* p1, char* p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe NativeHandle* ConcatenateStringObject(NativeHandle* p0, NativeHandle* p1, int p2);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int AppendChar(NativeHandle* p0, [MarshalAs(UnmanagedType.U2)] char p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe int AppendChars(NativeHandle* p0, char* p1, int p2);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* GetStringMutableBuffer(gr* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool IsEmptyStdString(au* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe xv.type.Guid* CopyGuid(xv.type.Guid* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe au* FormatGuidString(xv.type.Guid* p0, au* p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetValueType(SAValueRead* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe SAField* GetFieldByName(SACommand* p0, SAString* p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe SAField* GetFieldByIndex(SACommand* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe SAString* GetStringValue(SAValueRead* p0, SAString* p1);

    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool IsCommandOpen(SACommand* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* GetSAStringBuffer(SAString* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe SAString* ConcatenateSAString(SAString* p0, SAString* p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ResetCommand(SACommand* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetCommandText(SACommand* p0, SAString* p1, eSACommandType p2);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void CloseCommand(SACommand* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe SAString* CloneSAString(SAString* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe SACommand* InitCommand(SACommand* p0, SAConnection* p1, SAString* p2, eSACommandType p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void OpenConnection(SAConnection* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe SAString* AssignSAStringChars(SAString* p0, char* p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void CloseConnection(SAConnection* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe SAConnection* ResetConnection(SAConnection* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void FreeSAString(SAString* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe SAString* GetExceptionMessage(SAException* p0, SAString* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe char* GetSAStringPointer(SAString* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe int CompareStrings(NativeHandle* p0, char* p1, char* p2);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe eSAErrorClass GetErrorClass(SAException* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetNativeErrorCode(SAException* p0);

    /// <summary>
    /// Parses text into an OLE automation date: a double that counts days, with the time of day as
    /// its fractional part.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe int VarDateFromStr(char* p0, uint p1, uint p2, double* p3);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool IsSAStringEmpty(SAString* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int VarUdateFromDate(double p0, uint p1, UDATE* p2);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe char* GetStringCharAt(gr* p0, int p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int ResizeStringObject(NativeHandle* p0, uint p1);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void** __current_exception_context();

    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern void terminate();

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void** __current_exception();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void* _getFiberPtrId();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern void _cexit();

    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern void abort();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern void __security_init_cookie();

    /// <summary>
    /// The four _Init_thread_* imports come from the native runtime's support for thread-safe
    /// initialization of local statics.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern void _Init_thread_wait(uint p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern void _Init_thread_notify();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern void _Init_thread_unlock();

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
    internal static extern void _Init_thread_lock();

    internal unsafe static void ReleaseVectorStorage(av* a)
    {
        bfe(a);
    }

    /// <summary>
    /// Always returns the fixed cap 9223372036854775806, one below long.MaxValue. The argument is
    /// not read.
    /// </summary>
    internal unsafe static ulong GetMaxStringSize(au* a)
    {
        return 9223372036854775806uL;
    }

    /// <summary>
    /// Allocates room for _Count UTF-16 characters at 2 bytes each. A count above
    /// 9223372036854775807, which is ulong.MaxValue / 2, goes to bgn before the multiplication,
    /// because doubling it would overflow ulong.
    /// </summary>
    internal unsafe static char* AllocateWideChars(ay* a, ulong _Count)
    {
        if (_Count > 9223372036854775807uL)
        {
            bgn();
        }
        // Example: _Count 1000 gives 2000 bytes and takes the @new branch. _Count 3000 gives 6000
        // bytes and takes the bgo branch.
        ulong num = _Count * 2;
        void* result;
        // Blocks of 4096 bytes or more go through bgo, smaller nonzero blocks through @new, and a
        // zero request returns null without allocating. Every Allocate* helper below repeats this
        // three-way split and differs only in element size and count limit.
        if (num >= 4096)
        {
            result = bgo(num);
        }
        else if (num != 0)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (char*)result;
    }

    /// <summary>
    /// This reset and the other empty-bodied Reset* helpers below do nothing when called, so no
    /// state changes.
    /// </summary>
    internal unsafe static void ResetBxtyBuffer(aw._Bxty* a)
    {
    }

    internal unsafe static void ResetBxBuffer(bx* a)
    {
    }

    internal unsafe static void ResetCdBuffer(cd._Bxty* a)
    {
    }

    internal unsafe static void ResetCeBuffer(ce* a)
    {
    }

    /// <summary>
    /// Always returns long.MaxValue, 9223372036854775807, without reading the argument.
    /// </summary>
    internal unsafe static ulong GetAtMaxSize(at* a)
    {
        return 9223372036854775807uL;
    }

    /// <summary>
    /// Passes one address to bjo twice, once viewed as dq* and once as dr*.
    /// </summary>
    internal unsafe static void UnlinkDeList(de* a)
    {
        bjo((dq*)a, (dr*)a);
    }

    internal unsafe static void DestroyBoostOptional(boost.dg* a)
    {
        bis((boost.optional_detail.dn*)a);
    }

    internal static void ResetSharedState()
    {
        bkj();
    }

    /// <summary>
    /// On first use, fills Module1.wg from bki and keeps it for later calls. SaveSFRDocument checks
    /// and fills the same field, so whichever of the two runs first creates the shared value and
    /// both then hand it to their native call.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool HasSFRDocument(CSFRDocumentClientBase* a, au* strDocGuid, au* strDatabaseId)
    {
        if (Module1.wg == null)
        {
            Module1.wg = bki();
        }
        return bie(Module1.wg, a, strDocGuid, strDatabaseId);
    }

    /// <summary>
    /// Uses the same lazily filled Module1.wg as HasSFRDocument, then forwards the document and
    /// both GUID strings to big.
    /// </summary>
    internal unsafe static void SaveSFRDocument(CSFRDocumentClientBase* a, au* strDocGuid, au* strDatabaseId)
    {
        if (Module1.wg == null)
        {
            Module1.wg = bki();
        }
        big(Module1.wg, a, strDocGuid, strDatabaseId);
    }

    internal unsafe static void DestroyDkNode(dk* a)
    {
        bir(a);
    }

    internal unsafe static void DestroyDmNode(dm* a)
    {
        biy((du*)a);
    }

    /// <summary>
    /// Stores only the node pointer into the iterator and returns that iterator, so the call can
    /// sit inside an expression. _Plist is not kept.
    /// </summary>
    internal unsafe static ct* InitListIterator(ct* a, dp* _Pnode, dq* _Plist)
    {
        a->_Ptr = _Pnode;
        return a;
    }

    /// <summary>
    /// A plain pointer reinterpretation: the address is unchanged and nothing is checked.
    /// </summary>
    internal unsafe static ds* CastToDs(dk* a)
    {
        return (ds*)a;
    }

    internal unsafe static void DestroyDuNode(du* a)
    {
        biy(a);
    }

    /// <summary>
    /// Same kind of reinterpretation as CastToDs: the address passes through unchanged.
    /// </summary>
    internal unsafe static dv* CastToDv(du* a)
    {
        return (dv*)a;
    }

    internal unsafe static void ClearUintRange(du* a, [In][Out] uint* _First, [In][Out] uint* _Last)
    {
    }

    internal unsafe static dp* AllocateDpNodes(dr* a, ulong _Count)
    {
        if (_Count > 256204778801521550uL)
        {
            bgn();
        }
        ulong num = _Count * 72;
        void* result;
        if (num >= 4096)
        {
            result = bgo(num);
        }
        else if (num != 0)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (dp*)result;
    }

    internal unsafe static ec* ReturnSelfEc(ec* x)
    {
        return x;
    }

    /// <summary>
    /// Returns true only when blx gives a negative result. A result of 0 or above gives false, so
    /// two equal values never count as less than each other.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsLessThan(au* _Left, au* _Right)
    {
        return blx(_Left, _Right) < 0;
    }

    internal unsafe static void DestroyEiNode(ei* a)
    {
        bmb((eg*)a);
    }

    internal unsafe static boost.io.detail.dt* AllocateDtNodes(ds* a, ulong _Count)
    {
        if (_Count > 128102389400760775uL)
        {
            bgn();
        }
        ulong num = _Count * 144;
        void* result;
        if (num >= 4096)
        {
            result = bgo(num);
        }
        else if (num != 0)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (boost.io.detail.dt*)result;
    }

    /// <summary>
    /// The Write* helpers share one signature, an output pointer and an untyped value pointer, and
    /// each reads x as its own type. The empty ones, like this one, ignore x and write nothing.
    /// </summary>
    internal unsafe static void WriteNothing(el* os, void* x)
    {
    }

    /// <summary>
    /// Reads 8 bytes at x as a long and casts them to ulong, which selects the ulong overload of
    /// WriteValue. The cast keeps the same 64 bits.
    /// </summary>
    internal unsafe static void WriteLongValue(el* os, void* x)
    {
        WriteValue(os, (ulong)(*(long*)x));
    }

    internal unsafe static void WriteEmpty(el* os, void* x)
    {
    }

    /// <summary>
    /// Passes x on to bov, typed as au*. The pointed-to value is not read here.
    /// </summary>
    internal unsafe static void WriteStringValue(el* os, void* x)
    {
        bov(os, (au*)x);
    }

    internal unsafe static void WriteNoValue(el* os, void* x)
    {
    }

    /// <summary>
    /// Reads one byte at x, and any nonzero byte becomes true. A stored 2 is written the same way
    /// as a stored 1.
    /// </summary>
    internal unsafe static void WriteBoolValue(el* os, void* x)
    {
        WriteValue(os, *(byte*)x != 0);
    }

    internal unsafe static void ResetEqBuffer(eq* a)
    {
    }

    internal unsafe static uint* AllocateUintArray(dv* a, ulong _Count)
    {
        if (_Count > 4611686018427387903uL)
        {
            bgn();
        }
        ulong num = _Count * 4;
        void* result;
        if (num >= 4096)
        {
            result = bgo(num);
        }
        else if (num != 0)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (uint*)result;
    }

    /// <summary>
    /// Builds res from the size characters at beg, padded to width w with fill_char, with an
    /// optional one-character prefix_space placed right before the text. bqa first resets res and
    /// bjy is then given the final length. Text longer than w is copied whole and is never cut.
    /// </summary>
    internal unsafe static void FormatPaddedString(au* res, char* beg, ulong size, long w, [MarshalAs(UnmanagedType.U2)] char fill_char, int f, [MarshalAs(UnmanagedType.U2)] char prefix_space, [MarshalAs(UnmanagedType.U1)] bool center)
    {
        bqa(res, 0uL);
        // Padding applies only when w is positive and larger than size. num is the number of fill
        // characters left after the text and the prefix slot are taken away.
        if (w > 0 && (ulong)w > size)
        {
            ulong n = (ulong)((prefix_space == '\0') ? 0 : 1);
            // Example: size 3, w 8 and prefix_space '+' give n 1 and num 8 - 1 - 3 = 4. With no
            // prefix, num is 5.
            long num = w - (long)n - (long)size;
            long num2 = 0;
            bjy(res, (ulong)w);
            // Centering puts the larger half on the left. num 5 gives num2 2 for the right and
            // num3 3 for the left, so "abc" at width 8 becomes three fill characters, abc, then
            // two more.
            if (center)
            {
                num2 = num / 2;
                long num3 = num - num2;
                if (num3 != 0)
                {
                    bqs(res, (ulong)num3, fill_char);
                }
            }
            else
            {
                // Bit 64 of f moves all the fill after the text. Without the bit the fill goes
                // before it. Example: "abc", w 8, fill space, no prefix gives "     abc" without
                // the bit and "abc     " with it.
                if ((f & 64) != 0)
                {
                    num2 = num;
                }
                else
                {
                    long num3 = num;
                    if (num3 != 0)
                    {
                        bqs(res, (ulong)num3, fill_char);
                    }
                }
            }
            // The prefix is written after any leading fill and directly before the text. A
            // right-padded "+abc" at width 8 becomes four fill characters followed by "+abc".
            if (prefix_space != '\0')
            {
                bqs(res, 1uL, prefix_space);
            }
            // A zero size skips the copy, so an empty string with w 4 produces only fill and
            // prefix.
            if (size != 0)
            {
                bqs(res, beg, size);
            }
            // num2 is nonzero only for the bit-64 case or the right half of a centered layout.
            if (num2 != 0)
            {
                bqs(res, (ulong)num2, fill_char);
            }
        }
        else
        {
            // No padding here: w is zero, negative, or not above size. res is just the prefix, if
            // any, followed by the text. Example: size 5, w 3 gives the full five characters.
            ulong num4 = (ulong)((prefix_space == '\0') ? 0 : 1);
            bjy(res, num4 + size);
            if (prefix_space != '\0')
            {
                bqs(res, 1uL, prefix_space);
            }
            if (size != 0)
            {
                bqs(res, beg, size);
            }
        }
    }

    internal unsafe static void ClearSharedPointers(boost.ep* ppx, boost.io.dj* p)
    {
    }

    internal unsafe static void ResetEsBuffer(boost.detail.es* a)
    {
    }

    /// <summary>
    /// Returns arg unchanged. The first parameter is not read.
    /// </summary>
    internal unsafe static boost.io.dj** ReturnPointerArg(boost.io.da.No_Op* a, boost.io.dj** arg)
    {
        return arg;
    }

    /// <summary>
    /// Always returns null, whatever is passed in.
    /// </summary>
    internal unsafe static boost.io.da.No_Op* ReturnNullPointer(boost.io.da.No_Op* A_0)
    {
        return null;
    }

    /// <summary>
    /// Reads the first 8 bytes of the shared_count as a pointer-sized value. A zero value means
    /// nothing is held, so bpw is skipped and an empty count releases nothing.
    /// </summary>
    internal unsafe static void ReleaseSharedCount(boost.detail.shared_count* a)
    {
        ulong num = (ulong)(*(long*)a);
        if (num != 0)
        {
            bpw(num);
        }
    }

    internal unsafe static void ResetExceptionState(std.exception* A_0)
    {
    }

    /// <summary>
    /// Returns the first pointer. The second argument is not read.
    /// </summary>
    internal unsafe static CVolumes* ReturnFirstVolumes(CVolumes* a, CVolumes* A_0)
    {
        return a;
    }

    /// <summary>
    /// Acos(0) is π/2, so doubling it stores π in Module1.afm. The same expression fills ake, alg,
    /// anc, aoi, arf, asp, ayu and bcs further down, each in its own Init* method.
    /// </summary>
    internal static void InitAfmPi()
    {
        Module1.afm = System.Math.Acos(0.0) * 2.0;
    }

    /// <summary>
    /// The CSAXHierarchicalHandler callbacks here and below have empty bodies. Element, text and
    /// comment events passed to them are dropped without effect.
    /// </summary>
    internal unsafe static void ResetSaxHandler(xv.xml.CSAXHierarchicalHandler* a)
    {
    }

    internal unsafe static void ClearSaxHandler(xv.xml.CSAXHierarchicalHandler* a)
    {
    }

    internal unsafe static void HandleSaxElement(xv.xml.CSAXHierarchicalHandler* a, gl* A_0, ht* A_1)
    {
    }

    internal unsafe static void HandleSaxText(xv.xml.CSAXHierarchicalHandler* a, gl* A_0, au* A_1)
    {
    }

    internal unsafe static void HandleSaxComment(xv.xml.CSAXHierarchicalHandler* a, gl* A_0, au* A_1)
    {
    }

    internal unsafe static void InitVolumeInfo(CVolumeInfo* a, NativeHandle* strVolumeGUID, int lVolumeID, NativeHandle* strDescription, EUse eUse, NativeHandle* m_strDirectory, EMediaType eMediaType, EVolumeAvailability eAvailability, long i64DiskFreeSpace, uint dwFlags)
    {
        brv(a, strVolumeGUID);
        brw(a, lVolumeID);
        brx(a, strDescription);
        bry(a, eUse);
        brz(a, m_strDirectory);
        bsa(a, eMediaType);
        bsb(a, eAvailability);
        bsc(a, i64DiskFreeSpace);
        bsd(a, dwFlags);
    }

    /// <summary>
    /// Sets only the description, directory and media type, using the same setters as
    /// InitVolumeInfo. Every other member of a keeps whatever value it had before.
    /// </summary>
    internal unsafe static void InitVolumeInfoBasic(CVolumeInfo* a, NativeHandle* strDescription, NativeHandle* strDirectory, EMediaType eMediaType)
    {
        brx(a, strDescription);
        brz(a, strDirectory);
        bsa(a, eMediaType);
    }

    internal unsafe static void ResetVolumeSaxState(xv.xml.CSAXHierarchicalHandler* a)
    {
    }

    internal unsafe static void ResetSaxInterface(xv.xml.ISAXHierarchicalHandler* a)
    {
    }

    /// <summary>
    /// Calls bsn only when bso returns true on the same handler. Otherwise the call does nothing.
    /// </summary>
    internal unsafe static void FlushVolInfoContent(CVolInfoContentHandler* a)
    {
        if (bso(a))
        {
            bsn(a);
        }
    }

    /// <summary>
    /// Passes the same address on as a CSAXWriter* and closes it through the imported CloseWriter.
    /// </summary>
    internal unsafe static void CloseVolInfoWriter(CVolInfoWriter* a)
    {
        CloseWriter((CSAXWriter*)a);
    }

    internal unsafe static void DestroyGoNode(go* a)
    {
        btc(a);
    }

    internal unsafe static void DestroyGnNode(gn* a)
    {
        bte(a);
    }

    internal unsafe static void DestroyGqNode(gq* a)
    {
        btg(a);
    }

    /// <summary>
    /// Stores only _Parg into the iterator and returns it. _Pvector is not kept.
    /// </summary>
    internal unsafe static gp* InitVolumeInfoIterator(gp* a, CVolumeInfo* _Parg, _Container_base0* _Pvector)
    {
        a->_Myptr = _Parg;
        return a;
    }

    internal unsafe static void ClearIntRange(go* a, [In][Out] int* _First, [In][Out] int* _Last)
    {
    }

    internal unsafe static CVolumeInfo* AllocateVolumeInfos(gt* a, ulong _Count)
    {
        if (_Count > 230584300921369395uL)
        {
            bgn();
        }
        ulong num = _Count * 80;
        void* result;
        if (num >= 4096)
        {
            result = bgo(num);
        }
        else if (num != 0)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (CVolumeInfo*)result;
    }

    /// <summary>
    /// Maps one set of mode bits onto another. Bit 1 clear gives 4; bit 2 clear adds 2; bit 8 is
    /// copied as 8; bit 4 becomes 16.
    /// </summary>
    internal static int ConvertOpenMode(int _Mode)
    {
        int num = 0;
        int num2;
        // Traces: _Mode 0 gives 6, _Mode 1 gives 2, _Mode 2 gives 4, _Mode 3 gives 0, _Mode 9
        // gives 2 | 8 = 10, and _Mode 7 gives 16.
        if ((_Mode & 1) != 0)
        {
            num2 = num;
        }
        else
        {
            num2 = 4;
        }
        num = num2;
        if ((_Mode & 2) == 0)
        {
            num |= 2;
        }
        if ((_Mode & 8) != 0)
        {
            num |= 8;
        }
        if ((_Mode & 4) != 0)
        {
            num |= 16;
        }
        return num;
    }

    /// <summary>
    /// The four config helpers share Module1.ahs. Whichever of them runs first creates it through
    /// bxo, and each then forwards its argument to its own native call: bxh here and bxi below.
    /// </summary>
    internal unsafe static void SetConfigThrowOnError([MarshalAs(UnmanagedType.U1)] bool throwException)
    {
        if (Module1.ahs == null)
        {
            Module1.ahs = bxo();
        }
        bxh(Module1.ahs, throwException);
    }

    internal unsafe static void SetConfigNoThrow([MarshalAs(UnmanagedType.U1)] bool throwException)
    {
        if (Module1.ahs == null)
        {
            Module1.ahs = bxo();
        }
        bxi(Module1.ahs, throwException);
    }

    /// <summary>
    /// After making sure Module1.ahs exists, reads only its first byte. Any nonzero value counts as
    /// true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsConfigLoaded()
    {
        if (Module1.ahs == null)
        {
            Module1.ahs = bxo();
        }
        return (*(byte*)Module1.ahs != 0);
    }

    /// <summary>
    /// Shares the same lazily created Module1.ahs, then hands the file name pointer to bxg without
    /// reading it here.
    /// </summary>
    internal unsafe static void LoadCustomConfig(au* customConfigFileName)
    {
        if (Module1.ahs == null)
        {
            Module1.ahs = bxo();
        }
        bxg(Module1.ahs, customConfigFileName);
    }

    /// <summary>
    /// One specific code is sent to AfxThrowMemoryException first. Every code, including that one
    /// if the first call returns, then reaches AfxThrowOleException. There is no branch that
    /// returns quietly, so even hr 0 is passed to the OLE call.
    /// </summary>
    internal static void ThrowOnHResult(int hr)
    {
        if (hr == -2147024882)
        {
            AfxThrowMemoryException();
        }
        AfxThrowOleException(hr);
    }

    /// <summary>
    /// Passes the address of byb to _atexit_m as a plain function pointer.
    /// </summary>
    internal unsafe static void RegisterExitCallback()
    {
        _atexit_m((delegate*<void>)(&byb));
    }

    /// <summary>
    /// Always returns false. None of the three arguments is read.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CheckSFRDocumentClient(CSFRDocumentClient* a, au* strDocGuid, au* strDatabaseId)
    {
        return false;
    }

    internal static void InitAkePi()
    {
        Module1.ake = System.Math.Acos(0.0) * 2.0;
    }

    /// <summary>
    /// Checks cchDest first: 0 or anything above 2147483647 gives the fixed error code. It then
    /// rejects a cchToCopy above 2147483646. Only when both checks pass does byj do the copy, given
    /// a starting value of 0.
    /// </summary>
    internal unsafe static int StringCchCopyNW(char* pszDest, ulong cchDest, char* pszSrc, ulong cchToCopy)
    {
        int num = 0;
        if (cchDest == 0 || cchDest > 2147483647uL)
        {
            num = -2147024809;
        }
        int num2 = num;
        if (num >= 0)
        {
            if (cchToCopy <= 2147483646uL)
            {
                // Example: cchDest 10 and cchToCopy 5 pass both checks and reach byj(pszDest, 10,
                // 0, pszSrc, 5), whose result is returned as is.
                num2 = byj(pszDest, cchDest, 0L, pszSrc, cchToCopy);
            }
            else
            {
                // cchDest already passed its check on this path, so writing a single null
                // character fits and leaves the destination as an empty string.
                num2 = -2147024809;
                *(short*)pszDest = 0;
            }
        }
        else if (cchDest > 0)
        {
            *(short*)pszDest = 0;
        }
        // When cchDest is 0 nothing is written, because the buffer has no room even for a
        // terminator. An oversized cchDest still gets a null written at its first character.
        return num2;
    }

    /// <summary>
    /// Applies the same range test as the first step of StringCchCopyNW, but against a limit the
    /// caller chooses. Returns 0 when 1 &lt;= cchDest &lt;= cchMax and never touches pszDest.
    /// </summary>
    internal unsafe static int ValidateStringBufferSize(char* pszDest, ulong cchDest, ulong cchMax)
    {
        int result = 0;
        if (cchDest == 0 || cchDest > cchMax)
        {
            result = -2147024809;
        }
        return result;
    }

    /// <summary>
    /// A copied directory of size 0 always gives false, even when the source is also 0. Example: 0
    /// and 0 gives false; 5000 and 5000 gives true; 5000 and 4999 gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AreDirectoriesSameSize(char* pszDirSourceDoc, char* pszDirCopiedDoc)
    {
        long num = osGetDirSize(pszDirSourceDoc);
        long num2 = osGetDirSize(pszDirCopiedDoc);
        return num2 != 0L && num2 == num;
    }

    internal unsafe static NativeHandle* AllocateGmArray(gv* a, ulong _Count)
    {
        if (_Count > 2305843009213693951uL)
        {
            bgn();
        }
        ulong num = _Count * 8;
        void* result;
        if (num >= 4096)
        {
            result = bgo(num);
        }
        else if (num != 0)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (NativeHandle*)result;
    }

    internal unsafe static void DestroyIlNode(il* a)
    {
        bzq((it*)a, (iu*)a);
    }

    /// <summary>
    /// Forwards to DestroyIqNode with the same address viewed as iq*.
    /// </summary>
    internal unsafe static void DestroyImNode(im* a)
    {
        DestroyIqNode((iq*)a);
    }

    /// <summary>
    /// Runs bzl on the node, then detaches _Ptr and clears the field before freeing the 16-byte
    /// block. The object is left holding null instead of a pointer to freed memory. A null _Ptr is
    /// still passed to delete.
    /// </summary>
    internal unsafe static void DestroyIqNode(iq* a)
    {
        bzl(a);
        void* _Ptr = a->_Ptr;
        a->_Ptr = null;
        delete(_Ptr, 16uL);
    }

    internal unsafe static void SerializeObject(CObject* a, CArchive* ar)
    {
    }

    internal unsafe static void ResetCObject(CObject* a)
    {
    }

    internal unsafe static void DumpObjectState(CObject* a, CDumpContext* dc)
    {
    }

    /// <summary>
    /// Always reports 1, whatever timeout and output pointer it is given. Nothing is written
    /// through A_1.
    /// </summary>
    internal unsafe static int WaitSyncObject(CSyncObject* a, int A_0, int* A_1)
    {
        return 1;
    }

    /// <summary>
    /// The placement form of delete. The memory was not allocated by the matching placement new, so
    /// there is nothing to free.
    /// </summary>
    internal unsafe static void delete(void* A_0, void* A_1, CrtImplementationDetails.__clr_placement_new_t A_2)
    {
    }

    internal static void InitAlgPi()
    {
        Module1.alg = System.Math.Acos(0.0) * 2.0;
    }

    internal unsafe static CVolumes* ReturnSelfVolumes(CVolumes* a)
    {
        return a;
    }

    internal unsafe static void ResetVolumes(CVolumes* a)
    {
    }

    /// <summary>
    /// The address comparison keeps bfs and bfn from running when a and _Right are the same object.
    /// a is returned in both cases, so assignments can be chained.
    /// </summary>
    internal unsafe static au* AssignStdString(au* a, au* _Right)
    {
        if (a != _Right)
        {
            bfs(a);
            bfn(a, _Right);
        }
        return a;
    }

    /// <summary>
    /// Calls IsLocked and discards the result, so the lock's state does not change here.
    /// </summary>
    internal unsafe static void CheckSingleLock(CSingleLock* a)
    {
        IsLocked(a);
    }

    internal unsafe static ja* InitJaIterator(ja* a, ix* _Pnode, it* _Plist)
    {
        a->_Ptr = _Pnode;
        return a;
    }

    internal unsafe static _Container_proxy* AllocateContainerProxy(iw* a, ulong _Count)
    {
        if (_Count > 1152921504606846975uL)
        {
            bgn();
        }
        ulong num = _Count * 16;
        void* result;
        if (num >= 4096)
        {
            result = bgo(num);
        }
        else if (num != 0)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (_Container_proxy*)result;
    }

    internal unsafe static ix* AllocateIxNodes(iu* a, ulong _Count)
    {
        if (_Count > 384307168202282325uL)
        {
            bgn();
        }
        ulong num = _Count * 48;
        void* result;
        if (num >= 4096)
        {
            result = bgo(num);
        }
        else if (num != 0)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (ix*)result;
    }

    /// <summary>
    /// Same 8-byte element size and limit as AllocateGmArray, returning the block typed as a
    /// pointer array.
    /// </summary>
    internal unsafe static NativeHandle** AllocateGmPointers(iv* a, ulong _Count)
    {
        if (_Count > 2305843009213693951uL)
        {
            bgn();
        }
        ulong num = _Count * 8;
        void* result;
        if (num >= 4096)
        {
            result = bgo(num);
        }
        else if (num != 0)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (NativeHandle**)result;
    }

    /// <summary>
    /// Two layers of forwarding end in cca with the arguments unchanged. The returned pointer is
    /// whatever cca returns.
    /// </summary>
    internal unsafe static NativeHandle** CopyGmRange(NativeHandle** _First, NativeHandle** _Last, NativeHandle** _Dest)
    {
        return CopyGmRangeImpl(_First, _Last, _Dest);
    }

    internal unsafe static NativeHandle** CopyGmRangeImpl(NativeHandle** _First, NativeHandle** _Last, NativeHandle** _Dest)
    {
        return cca(_First, _Last, _Dest);
    }

    internal unsafe static void DestroyJjNode(jj* a)
    {
        cby((ji*)a);
    }

    internal static void InitAncPi()
    {
        Module1.anc = System.Math.Acos(0.0) * 2.0;
    }

    /// <summary>
    /// The same address is handed to DestroyStringObject as a NativeHandle*.
    /// </summary>
    internal unsafe static void ReleaseJqString(jq* a)
    {
        DestroyStringObject((NativeHandle*)a);
    }

    internal unsafe static void DestroyJpNode(jp* a)
    {
        ccv(a);
    }

    /// <summary>
    /// Finds the extension through PathFindExtensionW, which returns a pointer to the last
    /// extension's dot, or to the terminating null when there is none. In that second case the
    /// character there is 0 and the result is -1.
    /// </summary>
    internal unsafe static int FindExtensionIndex(jq* a)
    {
        char* source = GetStringData((gr*)a);
        char* b = PathFindExtensionW(source);
        if (*(short*)b == 0)
        {
            return -1;
        }
        // The byte distance is halved because each wide character takes 2 bytes. Example: in
        // a\b.txt the dot sits 6 bytes past the start, giving index 3; readme gives -1.
        return (int)(((nint)b - (nint)source) >> 1);
    }

    internal unsafe static au* AllocateAuArray(ju* a, ulong _Count)
    {
        if (_Count > 576460752303423487uL)
        {
            bgn();
        }
        ulong num = _Count * 32;
        void* result;
        if (num >= 4096)
        {
            result = bgo(num);
        }
        else if (num != 0)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (au*)result;
    }

    internal unsafe static void WriteNothingStream(el* os, void* x)
    {
    }

    /// <summary>
    /// Reads 4 bytes as an int and casts them to uint, which selects the uint overload.
    /// WriteIntField further down keeps the int overload for the same input.
    /// </summary>
    internal unsafe static void WriteIntValue(el* os, void* x)
    {
        WriteValue(os, (uint)(*(int*)x));
    }

    /// <summary>
    /// This lookup and the five after it return null for any arguments. None of them reads its
    /// parameters.
    /// </summary>
    internal unsafe static void* GetNullBoostPtr(boost.detail.jw* a)
    {
        return null;
    }

    internal unsafe static void* GetNullBoostPtrFor(boost.detail.jw* a, type_info* A_0)
    {
        return null;
    }

    internal unsafe static void* GetNullBoostPtrForType(boost.detail.jw* a, type_info* A_0)
    {
        return null;
    }

    internal unsafe static void* GetNullBoostPtrX(boost.detail.jx* a)
    {
        return null;
    }

    internal unsafe static void* GetNullBoostPtrXFor(boost.detail.jx* a, type_info* A_0)
    {
        return null;
    }

    internal unsafe static void* GetNullBoostPtrXForType(boost.detail.jx* a, type_info* A_0)
    {
        return null;
    }

    internal static void InitAoiPi()
    {
        Module1.aoi = System.Math.Acos(0.0) * 2.0;
    }

    internal unsafe static void DestroyKdNode(kd* a)
    {
        cgb((kk*)a, (kl*)a);
    }

    /// <summary>
    /// Passes the same address on as a CVolumeInfo* to brk.
    /// </summary>
    internal unsafe static void ReleaseSfrVolumeInfo(CDbVolumesImp.CSFRVolumeInfo* a)
    {
        brk((CVolumeInfo*)a);
    }

    internal unsafe static kb* InitKbIterator(kb* a, kj* _Pnode, kk* _Plist)
    {
        a->_Ptr = _Pnode;
        return a;
    }

    /// <summary>
    /// Same 4-byte element size and limit as AllocateUintArray. Example: 1024 ints reach exactly
    /// 4096 bytes and go to bgo.
    /// </summary>
    internal unsafe static int* AllocateIntArray(gu* a, ulong _Count)
    {
        if (_Count > 4611686018427387903uL)
        {
            bgn();
        }
        ulong num = _Count * 4;
        void* result;
        if (num >= 4096)
        {
            result = bgo(num);
        }
        else if (num != 0)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (int*)result;
    }

    internal unsafe static kj* AllocateKjNodes(kl* a, ulong _Count)
    {
        if (_Count > 192153584101141162uL)
        {
            bgn();
        }
        ulong num = _Count * 96;
        void* result;
        if (num >= 4096)
        {
            result = bgo(num);
        }
        else if (num != 0)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (kj*)result;
    }

    internal unsafe static void DestroyKsNode(ks* a)
    {
        cgs((kr*)a);
    }

    internal unsafe static void WriteNothingOs(el* os, void* x)
    {
    }

    /// <summary>
    /// Reads 8 bytes as a long and passes them to bot with no cast, unlike WriteLongValue, which
    /// goes through ulong.
    /// </summary>
    internal unsafe static void WriteLongByTag(el* os, void* x)
    {
        bot(os, *(long*)x);
    }

    /// <summary>
    /// Stores the ID in the first 4 bytes of the CEntry. GetEntryImageId reads those same 4 bytes,
    /// so both depend on the ID being the first member of the native layout.
    /// </summary>
    internal unsafe static void SetEntryImageId(CEntry* a, int lImageID)
    {
        *(int*)a = lImageID;
    }

    internal unsafe static int GetEntryImageId(CEntry* a)
    {
        return *(int*)a;
    }

    internal static void InitArfPi()
    {
        Module1.arf = System.Math.Acos(0.0) * 2.0;
    }

    internal unsafe static void DestroyLbNode(lb* a)
    {
        cjy((lg*)a, (lh*)a);
    }

    /// <summary>
    /// Turns 0 into 1 and returns every other value unchanged; the branch for -1 also yields -1.
    /// Example: 0 gives 1, -1 gives -1, and 5 gives 5. The instance pointer a is not read.
    /// </summary>
    internal unsafe static int MapJetErrorCode(CImgWebDbImp* a, int nJetErrorCode)
    {
        if (nJetErrorCode == 0)
        {
            nJetErrorCode = 1;
        }
        else
        {
            int num;
            if (nJetErrorCode != -1)
            {
                num = nJetErrorCode;
            }
            else
            {
                num = -1;
            }
            nJetErrorCode = num;
        }
        return nJetErrorCode;
    }

    /// <summary>
    /// Passes the same address on as a NativeHandle* to DestroyStringObject.
    /// </summary>
    internal unsafe static void ReleaseNisDatabase(CImgWebDbImp.CNISDatabase* a)
    {
        DestroyStringObject((NativeHandle*)a);
    }

    internal unsafe static lf* AllocateLfNodes(lh* a, ulong _Count)
    {
        if (_Count > 288230376151711743uL)
        {
            bgn();
        }
        ulong num = _Count * 64;
        void* result;
        if (num >= 4096)
        {
            result = bgo(num);
        }
        else if (num != 0)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (lf*)result;
    }

    internal unsafe static void DestroyLlNode(ll* a)
    {
        ckf((lk*)a);
    }

    internal unsafe static void WriteNothingField(el* os, void* x)
    {
    }

    /// <summary>
    /// Passes the int straight to the int overload of WriteValue, with no cast.
    /// </summary>
    internal unsafe static void WriteIntField(el* os, void* x)
    {
        WriteValue(os, *(int*)x);
    }

    internal unsafe static void* GetNullBoostLo(boost.detail.lo* a)
    {
        return null;
    }

    internal unsafe static void* GetNullBoostLoFor(boost.detail.lo* a, type_info* A_0)
    {
        return null;
    }

    internal unsafe static void* GetNullBoostLoForType(boost.detail.lo* a, type_info* A_0)
    {
        return null;
    }

    internal static void InitAspPi()
    {
        Module1.asp = System.Math.Acos(0.0) * 2.0;
    }

    internal unsafe static void DestroyLwNode(lw* a)
    {
        clt((md*)a, (me*)a);
    }

    internal unsafe static void ReleaseLxString(lx* a)
    {
        DestroyStringObject((NativeHandle*)a);
    }

    internal unsafe static mc* AllocateMcNodes(me* a, ulong _Count)
    {
        if (_Count > 384307168202282325uL)
        {
            bgn();
        }
        ulong num = _Count * 48;
        void* result;
        if (num >= 4096)
        {
            result = bgo(num);
        }
        else if (num != 0)
        {
            result = @new(num);
        }
        else
        {
            result = null;
        }
        return (mc*)result;
    }

    internal unsafe static void DestroyMiNode(mi* a)
    {
        cmj((mh*)a);
    }

    /// <summary>
    /// Always returns 0 converted to SFRDbResult, without reading a.
    /// </summary>
    internal unsafe static SFRDbResult GetDefaultDbResult(CSFRDbAccessSimple* a)
    {
        return 0;
    }

    internal unsafe static void* GetNullBoostMm(boost.detail.mm* a)
    {
        return null;
    }

    internal unsafe static void* GetNullBoostMmFor(boost.detail.mm* a, type_info* A_0)
    {
        return null;
    }

    internal unsafe static void* GetNullBoostMmForType(boost.detail.mm* a, type_info* A_0)
    {
        return null;
    }

    /// <summary>
    /// Allocates 232 bytes and builds a CImgWebDBSQLite in them with cry. flag turns true only
    /// after cry returns, so if cry throws, the finally block frees the block with the same
    /// 232-byte size. On success the caller takes the object through the returned pointer.
    /// </summary>
    internal unsafe static CImgWebDbImp* CreateImgWebDb(CDbAccessFactorySQLite* a)
    {
        CImgWebDBSQLite* ptr = (CImgWebDBSQLite*)@new(232uL);
        bool flag = false;
        CImgWebDBSQLite* result;
        try
        {
            if (ptr != null)
            {
                CImgWebDBSQLite* result2 = cry(ptr, (CDbAccessFactory*)a);
                flag = true;
                result = result2;
            }
            else
            {
                // A null block skips cry and returns null. flag is still set, so the finally block
                // does not try to delete it.
                result = null;
                flag = true;
            }
        }
        finally
        {
            if (!flag)
            {
                delete(ptr, 232uL);
            }
        }
        return (CImgWebDbImp*)result;
    }

    /// <summary>
    /// Uses the same allocate, construct and free-on-throw pattern as CreateImgWebDb, with a
    /// 96-byte block and cqa as the constructor taking strBaseDir. The factory pointer a is not
    /// passed on.
    /// </summary>
    internal unsafe static CDbVolumesImp* CreateDbVolumes(CDbAccessFactorySQLite* a, NativeHandle* strBaseDir)
    {
        CDbVolumesSQLite* ptr = (CDbVolumesSQLite*)@new(96uL);
        bool flag = false;
        CDbVolumesSQLite* result;
        try
        {
            if (ptr != null)
            {
                CDbVolumesSQLite* result2 = cqa(ptr, strBaseDir);
                flag = true;
                result = result2;
            }
            else
            {
                result = null;
                flag = true;
            }
        }
        finally
        {
            if (!flag)
            {
                delete(ptr, 96uL);
            }
        }
        return (CDbVolumesImp*)result;
    }

    internal static void InitAyuPi()
    {
        Module1.ayu = System.Math.Acos(0.0) * 2.0;
    }

    internal static void InitBcsPi()
    {
        Module1.bcs = System.Math.Acos(0.0) * 2.0;
    }

    /// <summary>
    /// Reports a failure that happened while cleaning up after an earlier load failure, keeping
    /// both the original exception and the cleanup exception.
    /// </summary>
    internal static void ThrowNestedModuleException(System.Exception innerException, System.Exception nestedException)
    {
        throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new ModuleLoadException(errorMessage);
    }

    /// <summary>
    /// Like the one-argument overload, but keeps innerException as the cause. LoadNativeModule uses
    /// this form.
    /// </summary>
    internal static void ThrowModuleLoadException(string errorMessage, System.Exception innerException)
    {
        throw new ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// Adds the handler to ModuleUninitializer's list. FailUnloadRegistration attaches
    /// OnDomainUnload through it.
    /// </summary>
    internal static void RegisterUninitializer(System.EventHandler handler)
    {
        ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// Returns false when __scrt_native_dllmain_reason is 0 or 1, and true for any other value.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        uint num = Module1.__scrt_native_dllmain_reason;
        switch (num)
        {
            case 0u:
                return false;
            case 1u:
                return false;
            default:
                return true;
        }
    }

    /// <summary>
    /// Always returns 0. The cookie argument is not read.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static int ReturnKeepAliveZero(void* cookie)
    {
        System.GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// True in two cases: ctl() is true while bdw is false, or ctm() is true while bec is false and
    /// the native startup state is still 0. Otherwise false. RunExitCallbackOnce clears both flags,
    /// so after it runs the result depends only on ctl, ctm and the startup state.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    [SecuritySafeCritical]
    internal static bool ShouldDeferShutdown()
    {
        int num;
        if (ctl() && !Module1.bdw)
        {
            num = 1;
        }
        else
        {
            if (ctm() && !Module1.bec && (int)Module1.__scrt_current_native_startup_state == 0)
            {
                num = 1;
            }
            else
            {
                num = 0;
            }
        }
        return num != 0;
    }

    /// <summary>
    /// Reports bdu as is. No method shown here sets it.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInitialized()
    {
        return Module1.bdu;
    }

    /// <summary>
    /// Once this is 0, every later OnDomainUnload call returns without doing anything.
    /// </summary>
    internal static void ResetExitState()
    {
        Module1.ExitHandlerRegistered = 0;
    }

    /// <summary>
    /// Clearing this lets OnDomainUnload run its body once more, as long as ExitHandlerRegistered
    /// is still nonzero.
    /// </summary>
    internal static void ResetExitProgressFlag()
    {
        Module1.ExitInProgress = 0;
    }

    internal static void ClearModuleLoaded()
    {
        Module1.ModuleLoaded = false;
    }

    /// <summary>
    /// The four Reset*Progress methods each put one Progress field back to NotStarted. None of them
    /// touches the other fields.
    /// </summary>
    internal static void ResetLoaderProgress()
    {
        Module1.LoaderProgress = Progress.NotStarted;
    }

    internal static void ResetInitProgress()
    {
        Module1.InitProgress = Progress.NotStarted;
    }

    internal static void ResetCleanupProgress()
    {
        Module1.CleanupProgress = Progress.NotStarted;
    }

    internal static void ResetUninitProgress()
    {
        Module1.UninitProgress = Progress.NotStarted;
    }

    /// <summary>
    /// Stores this text in the handle held at a before calling ctp. Any later GetNativeErrorMessage
    /// on a returns it unless something replaces it first.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static void FailDefaultAppDomainInit(LanguageSupport* a)
    {
        SetNativeErrorMessage((nb*)a, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        ctp();
    }

    /// <summary>
    /// Replaces the stored error text, then registers OnDomainUnload as an uninitializer. The text
    /// stays set even after registration succeeds.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void FailUnloadRegistration(LanguageSupport* a)
    {
        SetNativeErrorMessage((nb*)a, "The C++ module failed to load during registration for the unload events.\n");
        RegisterUninitializer(OnDomainUnload);
    }

    [SecurityCritical]
    internal unsafe static void RunAppExitCallback()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs _exit_callback, then clears bdw. Only when bdz is set does it also call _cexit, return
    /// the native startup state to uninitialized and clear bdz, so _cexit runs at most once for
    /// each time bdz is set. bec is cleared on every path, and the result is always 0.
    /// </summary>
    [SecurityCritical]
    internal unsafe static int RunExitCallbackOnce(void* cookie)
    {
        _exit_callback();
        Module1.bdw = false;
        if (Module1.bdz)
        {
            _cexit();
            Module1.__scrt_current_native_startup_state = __scrt_native_startup_state.__scrt_native_startup_uninitialized;
            Module1.bdz = false;
        }
        Module1.bec = false;
        return 0;
    }

    /// <summary>
    /// Does nothing unless ExitHandlerRegistered is nonzero. Interlocked.Exchange sets
    /// ExitInProgress to 1 and returns the old value, so among repeated or concurrent calls only
    /// the one that found 0 continues.
    /// </summary>
    [SecurityCritical]
    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void OnDomainUnload(object A_0, System.EventArgs A_1)
    {
        if (Module1.ExitHandlerRegistered != 0 && System.Threading.Interlocked.Exchange(ref Module1.ExitInProgress, 1) == 0)
        {
            // bdx is raised by LoadNativeModule. The result of the decrement is captured before
            // the exit callbacks run, and cug runs afterwards only when this call brought bdx to
            // 0. Example: bdx 2 becomes 1 and cug is skipped; bdx 1 becomes 0 and cug runs.
            bool flag = System.Threading.Interlocked.Decrement(ref Module1.bdx) == 0;
            RunAppExitCallback();
            if (flag)
            {
                cug();
            }
        }
    }

    /// <summary>
    /// Undoes LoadNativeModule's bdx increment when loading throws, then runs the app exit callback
    /// and cug under the same rule as OnDomainUnload. An exception during this cleanup is wrapped
    /// together with the original through ThrowNestedModuleException, so neither is lost.
    /// </summary>
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    internal unsafe static void ReleaseOnFailure(LanguageSupport* a, System.Exception innerException)
    {
        try
        {
            bool flag = System.Threading.Interlocked.Decrement(ref Module1.bdx) == 0;
            RunAppExitCallback();
            if (flag)
            {
                cug();
            }
        }
        catch (System.Exception nestedException)
        {
            ThrowNestedModuleException(innerException, nestedException);
        }
    }

    /// <summary>
    /// Allocates an empty GCHandle into the first 8 bytes of a and returns a. It must run before
    /// SetNativeErrorMessage or GetNativeErrorMessage, which both read that slot.
    /// </summary>
    [SecurityCritical]
    internal unsafe static LanguageSupport* InitNativeHandle(LanguageSupport* a)
    {
        AllocNativeGcHandle((nb*)a);
        return a;
    }

    /// <summary>
    /// Frees the GCHandle in a's first slot. The slot is zeroed by FreeNativeGcHandle.
    /// </summary>
    [SecurityCritical]
    internal unsafe static void FreeNativeHandle(LanguageSupport* a)
    {
        FreeNativeGcHandle((nb*)a);
    }

    /// <summary>
    /// Sets a default error text, raises bdx, then runs cud. The increment sits in the finally
    /// block of an empty try inside a constrained region, so a thread abort cannot cut it off
    /// partway, and flag records that it took place.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void LoadNativeModule(LanguageSupport* a)
    {
        bool flag = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetNativeErrorMessage((nb*)a, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                System.Threading.Interlocked.Increment(ref Module1.bdx);
                flag = true;
            }
            // Any SetNativeErrorMessage call on a made before an exception escapes replaces the
            // text that the catch block below reports.
            cud(a);
        }
        catch (System.Exception innerException)
        {
            // bdx is lowered only if the increment above actually ran. A ModuleLoadException then
            // carries the current stored text and the original exception, so after a failure the
            // method never returns normally.
            if (flag)
            {
                ReleaseOnFailure(a, innerException);
            }
            ThrowModuleLoadException(GetNativeErrorMessage((nb*)a), innerException);
        }
    }

    /// <summary>
    /// Reads the first 8 bytes of a as an IntPtr and turns them back into the GCHandle stored by
    /// AllocNativeGcHandle. The handle's Target is returned as a string, and a null Target gives
    /// null.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static string GetNativeErrorMessage(nb* a)
    {
        System.IntPtr value = new System.IntPtr(*(long*)a);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)value;
        return (string)gCHandle.Target;
    }

    /// <summary>
    /// Replaces the target of the existing handle. The slot value stays the same, so each new
    /// message reuses one handle instead of allocating another.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static nb* SetNativeErrorMessage(nb* a, string t)
    {
        System.IntPtr value = new System.IntPtr(*(long*)a);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)value;
        gCHandle.Target = t;
        return a;
    }

    /// <summary>
    /// Frees the handle, then zeroes the slot so a no longer refers to the freed handle.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void FreeNativeGcHandle(nb* a)
    {
        System.IntPtr value = new System.IntPtr(*(long*)a);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)value;
        gCHandle.Free();
        *(long*)a = 0L;
    }

    /// <summary>
    /// GCHandle.Alloc(null) creates a normal handle with no target yet. Its IntPtr value is stored
    /// as a long in the first 8 bytes of a, where the Get and Set methods above find it.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal unsafe static nb* AllocNativeGcHandle(nb* a)
    {
        System.IntPtr value = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(long*)a = (long)value.ToPointer();
        return a;
    }

    /// <summary>
    /// Passes the address of cus to _atexit_m as a plain function pointer.
    /// </summary>
    internal unsafe static void RegisterAtExitShutdown()
    {
        _atexit_m((delegate*<void>)(&cus));
    }

    /// <summary>
    /// Turns the raw ManagedHandleValue back into a GCHandle and returns it boxed as a ValueType.
    /// When there is no handle it returns null instead of a default GCHandle.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static System.ValueType GetManagedHandleValue()
    {
        if (Module1.ManagedHandleValue != null)
        {
            System.IntPtr ptr = new System.IntPtr(Module1.ManagedHandleValue);
            return (System.ValueType)System.Runtime.InteropServices.GCHandle.FromIntPtr(ptr);
        }
        return null;
    }

    /// <summary>
    /// Clears ManagedHandleValue, then calls AllocManagedHandle with the new value.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void SetManagedHandleValue(object value)
    {
        Module1.ManagedHandleValue = null;
        AllocManagedHandle(value);
    }

    /// <summary>
    /// True when GetManagedHandleTarget returns a non-null object. The int in between only turns
    /// that test into the bool result.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool HasManagedHandle()
    {
        int num;
        if (GetManagedHandleTarget() == null)
        {
            num = 0;
        }
        else
        {
            num = 1;
        }
        return num != 0;
    }

    /// <summary>
    /// When no handle target exists, creates a new object as the lock target and resets the count
    /// to 0; every call then adds 1. Example: starting with no handle, two calls leave
    /// AtexitNestingCount at 2, both sharing one object.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void IncrementAtexitDepth()
    {
        if (!HasManagedHandle())
        {
            SetManagedHandleValue(new object());
            Module1.AtexitNestingCount = 0;
        }
        Module1.AtexitNestingCount++;
    }

    /// <summary>
    /// Frees the managed handle only when the count reaches 0. Example: from 2, the first call
    /// leaves 1 and keeps the handle, and the second leaves 0 and frees it.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void DecrementAtexitDepth()
    {
        Module1.AtexitNestingCount--;
        if (Module1.AtexitNestingCount == 0)
        {
            FreeManagedHandle();
        }
    }

    /// <summary>
    /// Locks the object that the managed handle points to. With no target, Monitor.Enter would get
    /// null and throw ArgumentNullException; TryEnterAtexitMonitor checks for the handle first.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void EnterAtexitMonitor()
    {
        System.Threading.Monitor.Enter(GetManagedHandleTarget());
    }

    /// <summary>
    /// Must pair with an earlier EnterAtexitMonitor on the same thread. Otherwise Monitor.Exit
    /// throws SynchronizationLockException.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ExitAtexitMonitor()
    {
        System.Threading.Monitor.Exit(GetManagedHandleTarget());
    }

    /// <summary>
    /// Enters the monitor only when a handle exists, and reports whether it did, so the caller
    /// knows whether a matching TryExitAtexitMonitor is needed.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterAtexitMonitor()
    {
        bool result = false;
        if (HasManagedHandle())
        {
            EnterAtexitMonitor();
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Mirrors TryEnterAtexitMonitor. It exits only when a handle exists and returns whether it
    /// did.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitAtexitMonitor()
    {
        bool result = false;
        if (HasManagedHandle())
        {
            ExitAtexitMonitor();
            result = true;
        }
        return result;
    }

    /// <summary>
    /// IncrementAtexitDepth creates the handle when it is missing, so the check that follows is
    /// true unless AllocManagedHandle left no target.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IncrementAndCheckAtexit()
    {
        IncrementAtexitDepth();
        return HasManagedHandle();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void DecrementAtexit()
    {
        DecrementAtexitDepth();
    }

    /// <summary>
    /// Does its work only when IncrementAndCheckAtexit returns true. The 256-byte block holds 32
    /// eight-byte function pointers. Its address is stored encoded in bes, bew starts equal to it
    /// so the table is empty, and bet records the capacity of 32. Returns 1 after setup, otherwise
    /// 0.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_m()
    {
        bool flag = true;
        int result = 0;
        if (IncrementAndCheckAtexit() == flag)
        {
            System.IntPtr intPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(256);
            Module1.bes = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
            Module1.bew = Module1.bes;
            Module1.bet = 32uL;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Sets up the same kind of table as _initatexit_m, but into the __onexit*_app_domain fields.
    /// It returns 1 even when the setup is skipped.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_app_domain()
    {
        bool flag = true;
        if (IncrementAndCheckAtexit() == flag)
        {
            System.IntPtr intPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(256);
            Module1.__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
            Module1.__onexitend_app_domain = Module1.__onexitbegin_app_domain;
            Module1.__exit_list_size_app_domain = 32uL;
        }
        return 1;
    }

    /// <summary>
    /// Reads the module through the ThisModule type, so the handle belongs to the module that
    /// defines ThisModule.
    /// </summary>
    [DebuggerStepThrough]
    internal static System.ModuleHandle GetThisModuleHandle()
    {
        return typeof(ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// Treats the pointer's value as a metadata method token and resolves it within this module.
    /// The method's native entry point is returned as a function pointer. Example: a token value t
    /// is cast to int, ResolveMethodHandle finds the method, and GetFunctionPointer gives its
    /// callable address.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        System.IntPtr functionPointer = GetThisModuleHandle().ResolveMethodHandle((int)((nint)methodToken)).GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }
}
