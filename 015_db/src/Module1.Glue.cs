/*
 * Declares module-wide statics and cdecl imports from the native Library, and keeps one managed
 * object reachable from native code through a GCHandle. AllocManagedHandle stores the handle as a
 * raw pointer in ManagedHandleValue. GetManagedHandleTarget turns that pointer back into the
 * object, and FreeManagedHandle releases it and clears the pointer. The three methods share only
 * that pointer, so the expected order is to allocate once, read as often as needed, then free
 * once. The imports pass raw pointers to the native structs declared alongside, and every one is
 * cdecl, so the native exports must use that convention too.
 */
using System.Runtime.InteropServices;
using utl;

// The C++/CLI start-up glue's statics and the native functions that Module1's glue calls.
internal partial class Module1
{
    /// <summary>
    /// These doubles start at 0.0 under the language's default initialization.
    /// </summary>
    internal static double afm, ake, alg, anc, aoi, arf, asp, ayu, bcs;

    /// <summary>
    /// These flags start false.
    /// </summary>
    internal static bool bdu, bdw, bdz, bec;

    /// <summary>
    /// Starts at 0.
    /// </summary>
    internal static int bdx;

    /// <summary>
    /// Starts at 0, the uint default.
    /// </summary>
    internal static uint __scrt_native_dllmain_reason;

    /// <summary>
    /// Defaults to __scrt_native_startup_uninitialized, the enum's zero member, so until assigned
    /// the state reads as not yet started.
    /// </summary>
    internal static __scrt_native_startup_state __scrt_current_native_startup_state;

    /// <summary>
    /// Each is a pointer to a slot that holds a parameterless void function pointer, so calling
    /// through one needs a dereference first; both start null.
    /// </summary>
    internal unsafe static delegate*<void>* bes, bew;

    /// <summary>
    /// Starts at 0.
    /// </summary>
    internal static ulong bet;

    /// <summary>
    /// Untyped native pointers that start null; the garbage collector neither tracks nor frees what
    /// they point to.
    /// </summary>
    internal unsafe static void* ahs, wg;

    // The module's managed handle (SetManagedHandleValue, HasManagedHandle, DecrementAtexitDepth).
    internal unsafe static void AllocManagedHandle(object value)
    {
        Module1.ManagedHandleValue = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
    }

    internal unsafe static object GetManagedHandleTarget()
    {
        // Returns null in two cases: when no handle is stored, or when the stored handle was
        // allocated for null. FromIntPtr rebuilds the GCHandle from the stored number and does not
        // create a new handle.
        return Module1.ManagedHandleValue == null ? null : GCHandle.FromIntPtr(new System.IntPtr(Module1.ManagedHandleValue)).Target;
    }

    internal unsafe static void FreeManagedHandle()
    {
        // This null test makes a second call, or a call before any allocation, do nothing.
        if (Module1.ManagedHandleValue != null)
        {
            GCHandle.FromIntPtr(new System.IntPtr(Module1.ManagedHandleValue)).Free();
            // Clearing the pointer keeps GetManagedHandleTarget and later calls here from using
            // the released handle.
            Module1.ManagedHandleValue = null;
        }
    }

    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe int _atexit_m(delegate*<void> p0);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void _exit_callback();
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void _app_exit_callback();
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void byb();
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void cus();
    /// <summary>
    /// U1 marshals the result as a single byte, like a C++ bool; without it the default four-byte
    /// Win32 BOOL would be read, taking in bytes the native function never set.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.U1)] internal static extern bool ctl();
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.U1)] internal static extern bool ctm();
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void ctp();
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void cud(LanguageSupport* p0);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void cug();
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bfe(av* p0);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bfn(au* p0, au* p1);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bfs(au* p0);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void bgn();
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void* bgo(ulong p0);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.U1)] internal static extern unsafe bool bie(void* p0, CSFRDocumentClientBase* p1, au* p2, au* p3);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void big(void* p0, CSFRDocumentClientBase* p1, au* p2, au* p3);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bir(dk* p0);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bis(boost.optional_detail.dn* p0);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void biy(du* p0);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bjo(dq* p0, dr* p1);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bjy(au* p0, ulong p1);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void* bki();
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void bkj();
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe int blx(au* p0, au* p1);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bmb(eg* p0);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bot(el* p0, long p1);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bov(el* p0, au* p1);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void bpw(ulong p0);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bqa(au* p0, ulong p1);
    /// <summary>
    /// U2 sends the char as one 16-bit UTF-16 unit rather than converting it to a single byte.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bqs(au* p0, ulong p1, [MarshalAs(UnmanagedType.U2)] char p2);
    /// <summary>
    /// A char* argument passes a raw address with no conversion, so managed text must stay fixed
    /// for the whole call.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bqs(au* p0, char* p1, ulong p2);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void brk(CVolumeInfo* p0);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void brv(CVolumeInfo* p0, ATL.NativeHandle* p1);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void brw(CVolumeInfo* p0, int p1);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void brx(CVolumeInfo* p0, ATL.NativeHandle* p1);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bry(CVolumeInfo* p0, EUse p1);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void brz(CVolumeInfo* p0, ATL.NativeHandle* p1);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bsa(CVolumeInfo* p0, EMediaType p1);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bsb(CVolumeInfo* p0, EVolumeAvailability p1);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bsc(CVolumeInfo* p0, long p1);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bsd(CVolumeInfo* p0, uint p1);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bsn(CVolInfoContentHandler* p0);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.U1)] internal static extern unsafe bool bso(CVolInfoContentHandler* p0);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void btc(go* p0);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bte(gn* p0);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void btg(gq* p0);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bxg(void* p0, au* p1);
    /// <summary>
    /// The bool argument goes as one byte (U1), matching a C++ bool rather than a four-byte BOOL.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bxh(void* p0, [MarshalAs(UnmanagedType.U1)] bool p1);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bxi(void* p0, [MarshalAs(UnmanagedType.U1)] bool p1);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void* bxo();
    /// <summary>
    /// Both text arguments are raw char pointers, so nothing is converted or copied on the way in
    /// or out.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe int byj(char* p0, ulong p1, long p2, char* p3, ulong p4);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bzl(iq* p0);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void bzq(it* p0, iu* p1);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void cby(ji* p0);
    /// <summary>
    /// Takes and returns pointers to ATL.NativeHandle pointers; only addresses cross the boundary,
    /// nothing is marshaled.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe ATL.NativeHandle** cca(ATL.NativeHandle** p0, ATL.NativeHandle** p1, ATL.NativeHandle** p2);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void ccv(jp* p0);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void cgb(kk* p0, kl* p1);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void cgs(kr* p0);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void cjy(lg* p0, lh* p1);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void ckf(lk* p0);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void clt(md* p0, me* p1);
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe void cmj(mh* p0);
    /// <summary>
    /// Returns a pointer of the same type as its first argument.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe CDbVolumesSQLite* cqa(CDbVolumesSQLite* p0, ATL.NativeHandle* p1);
    /// <summary>
    /// Returns a pointer of the same type as its first argument.
    /// </summary>
    [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unsafe CImgWebDBSQLite* cry(CImgWebDBSQLite* p0, CDbAccessFactory* p1);
}
