/*
 * The other half of Module1: the part's native library (stand-in: stubs/native/frsvc), the
 * native functions and fields that the glue calls, the img* entry point that the image service's
 * stack transparency needs, and the lock-object glue that took a managed object (C# here).
 */
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>
    /// Every DllImport below that names Library resolves this one name at run time; the runtime
    /// probes it with the platform's usual library prefix and suffix.
    /// </summary>
    internal const string Library = "frsvc";

    /// <summary>
    /// CharSet.Ansi does not convert char pointers; they pass as raw addresses, so the caller owns
    /// the buffers, their encoding and the pTransparency target.
    /// </summary>
    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetStackTransparency", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetStackTransparency(char* pszImageID, char* pszDatabaseID, int nStackID, double* pTransparency);

    // destructors of the vectors and functions that the img* functions fill
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void oc(std.bd* e);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void od(std.be* e);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void oe(std.bf* e);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void of(std.bg* e);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void jq(xv.w* e);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void js(xv.u* e);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void lx(xv.az* e);

    // allocation
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void kp();
    /// <summary>
    /// The size is a 64-bit unsigned count, so a negative int cast to it, such as -1, arrives as
    /// 18446744073709551615.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void* kj(ulong size);

    // logging configuration
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void* qc();
    /// <summary>
    /// U1 marshals the flag as a single byte, as a C++ bool takes, instead of the four-byte BOOL
    /// that is the default for bool.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void pu(void* configurator, [MarshalAs(UnmanagedType.U1)] bool throwException);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void pv(void* configurator, [MarshalAs(UnmanagedType.U1)] bool throwException);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void pt(void* configurator, std.x* customConfigFileName);

    // C runtime start-up and exit
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.U1)] internal static extern bool qr();
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.U1)] internal static extern bool qs();
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void qv();
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void rj(CrtImplementationDetails.LanguageSupport* e);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void rm();
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void _app_exit_callback();
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void _exit_callback();

    /// <summary>
    /// These statics have no locking of their own and start as null, false or zero until code
    /// assigns them.
    /// </summary>
    internal static void* hf;
    internal static bool ia, ic, ig, ij;
    internal static int id;
    internal static uint __scrt_native_dllmain_reason;
    internal static __scrt_native_startup_state __scrt_current_native_startup_state;
    /// <summary>
    /// In C# the pointer declarator belongs to the type, so both ix and jb are pointers to
    /// unmanaged function pointers.
    /// </summary>
    internal static delegate*<void>* ix, jb;
    internal static ulong iy;

    // the module's lock object, held by a GC handle in lockHandle
    internal static void AllocLockHandle(object value)
    {
        // An untyped GCHandle.Alloc gives a Normal handle, which keeps value reachable until
        // FreeLockHandle runs; the handle is stored as a raw pointer.
        lockHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
    }

    internal static object GetLockHandleTarget()
    {
        // A null lockHandle, before allocation or after freeing, returns null rather than reaching
        // FromIntPtr, which throws on a zero pointer.
        return lockHandle == null ? null : GCHandle.FromIntPtr(new IntPtr(lockHandle)).Target;
    }

    internal static void FreeLockHandle()
    {
        // Must follow AllocLockHandle: a null lockHandle makes FromIntPtr throw. Clearing the
        // field afterwards makes GetLockHandleTarget return null instead of reading a freed
        // handle.
        GCHandle.FromIntPtr(new IntPtr(lockHandle)).Free();
        lockHandle = null;
    }
}
