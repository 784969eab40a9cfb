/*
 * The other half of Module1: the part's native library (stand-in: stubs/native/frclient), the native
 * functions and fields that the glue calls, and the glue that took or returned a managed object
 * (C# here): the RemoteObjects behind a native CRemoteObjectsImpl and its bases, and the module's lock.
 */
using System;
using System.Runtime.InteropServices;
using galsafen.db.fr;
using std;
using xv;

namespace CrtSupport
{
    internal unsafe partial class Module1
    {
        /// <summary>
        /// Every DllImport below binds to this library, and each entry point takes the method's own
        /// name by default.
        /// </summary>
        internal const string Library = "frclient";

        // unique_ptr<CRemoteObjectsImpl>: take the pointer, copy, move
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern unique_ptr* aiq(unique_ptr* e, CRemoteObjectsImpl* p);
        /// <summary>
        /// auv and aio take two unique_ptr pointers, a target and a source.
        /// </summary>
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void auv(unique_ptr* e, unique_ptr* other);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void aio(unique_ptr* e, unique_ptr* other);

        // copies and destructors of the native client objects
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void zw(CRemoteFileTransfer* e, CRemoteFileTransfer* other);
        /// <summary>
        /// zw, acy, aje and ajz each take a target and a source of the same native class.
        /// </summary>
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void acy(CRemoteImage* e, CRemoteImage* other);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void aje(CRemoteRecovery* e, CRemoteRecovery* other);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void ajz(CRemoteRegistry* e, CRemoteRegistry* other);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void acq(CRemoteFileTransferImpl* e);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void ahk(CRemoteImageImpl* e);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void ajt(CRemoteRecoveryImpl* e);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void akx(CRemoteRegistryImpl* e);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void abb(CFileName* e);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void abc(CFileTransferOptions* e);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void abg(CVisitFileResult* e);

        // strings, containers and the message layer
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void uz(NativeString* e);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void uy(NativeString* e, NativeString* other);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void vo();
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void* vi(ulong size);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void wv(_Container_proxy* e);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void wq(_Simple_types* e);
        /// <summary>
        /// Both wq overloads bind the same wq export; this one passes the argument as a 64-bit
        /// integer instead of a typed pointer, and the afd, aff and afh pairs below do the same.
        /// </summary>
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void wq(ulong e);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void yd(_RMI_EXTERNAL_MESSAGE* e);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void afd(_MSGFREE* e);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void afd(ulong e);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void afe(_RMI_REGISTER_CLIENT* e);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void aff(IntVector* e);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void aff(ulong e);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void afg(_RMI_UNREGISTER_CLIENT* e);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void afh(_MSGREMOVED* e);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void afh(ulong e);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void afi(_RMI_MAKE_CALL_OUTPUT* e);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void afj(_RMI_MAKE_CALL_INPUT* e);

        // C runtime start-up and exit
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.U1)] internal static extern bool ali();
        /// <summary>
        /// U1 marshals the result as one byte, matching a native C++ bool instead of the default
        /// four-byte BOOL.
        /// </summary>
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] [return: MarshalAs(UnmanagedType.U1)] internal static extern bool alj();
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void alm();
        /// <summary>
        /// ama is the only start-up call here that takes an argument, a pointer to LanguageSupport.
        /// </summary>
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void ama(CrtImplementationDetails.LanguageSupport* e);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void amd();
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void _app_exit_callback();
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] internal static extern void _exit_callback();

        internal static int ka, mu, ps, pt, tq;
        internal static bool tn, tp, ts, tv;
        internal static uint __scrt_native_dllmain_reason;
        internal static __scrt_native_startup_state __scrt_current_native_startup_state;
        internal static delegate*<void>* uh, ul;
        internal static ulong ui;

        /// <summary>
        /// The RemoteObjects that a native client object reaches through its base: the first word
        /// holds the GC handle that ConstructRemoteObjectsImpl made.
        /// </summary>
        internal static RemoteObjects GetRemoteObjects(CRemoteImplBase* e)
        {
            // Reads the first eight bytes of the native object as a GCHandle value and returns its
            // target; if that word is zero, FromIntPtr throws InvalidOperationException.
            return (RemoteObjects)GCHandle.FromIntPtr(new IntPtr(*(long*)e)).Target;
        }

        /// <summary>
        /// Allocates a normal, unpinned GCHandle to a new RemoteObjects and stores the handle's
        /// integer in the object's first word, which GetRemoteObjects reads back. While the handle
        /// is allocated the RemoteObjects cannot be collected; nothing here frees it. Returning e
        /// lets a native constructor call hand back the object it built.
        /// </summary>
        internal static CRemoteObjectsImpl* ConstructRemoteObjectsImpl(CRemoteObjectsImpl* e, NativeString* serverUrl)
        {
            *(long*)e = (long)GCHandle.ToIntPtr(GCHandle.Alloc(new RemoteObjects(ToManagedString(serverUrl))));
            return e;
        }

        /// <summary>
        /// Same as the one-argument form, but also converts the custom configuration path and
        /// passes both strings to the RemoteObjects constructor.
        /// </summary>
        internal static CRemoteObjectsImpl* ConstructRemoteObjectsImpl(CRemoteObjectsImpl* e, NativeString* serverUrl, NativeString* customConfigFilePath)
        {
            *(long*)e = (long)GCHandle.ToIntPtr(GCHandle.Alloc(new RemoteObjects(ToManagedString(serverUrl), ToManagedString(customConfigFilePath))));
            return e;
        }

        /// <summary>
        /// A wide string's characters: inline while the capacity (fourth word) is below 8, else behind the
        /// first word; the length is the third word.
        /// </summary>
        private static string ToManagedString(NativeString* s)
        {
            // The first two words, 16 bytes, hold up to eight UTF-16 units inline. For example,
            // "frsrv" has length 5 and capacity 7, so it is read from s itself; a 40-character URL
            // with capacity 47 is read through the pointer in the first word. The explicit length
            // means no terminator is needed.
            long length = *((long*)s + 2), capacity = *((long*)s + 3);
            return new string(capacity < 8 ? (char*)s : *(char**)s, 0, (int)length);
        }

        // the module's lock object, held by a GC handle in lockHandle
        internal static void AllocLockHandle(object value)
        {
            // Stores the handle's integer as a void pointer in lockHandle; the handle keeps the
            // lock object alive until FreeLockHandle.
            lockHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
        }

        internal static object GetLockHandleTarget()
        {
            // Returns null while no handle is stored, both before AllocLockHandle and after
            // FreeLockHandle.
            return lockHandle == null ? null : GCHandle.FromIntPtr(new IntPtr(lockHandle)).Target;
        }

        internal static void FreeLockHandle()
        {
            // Needs a prior AllocLockHandle: with lockHandle null, FromIntPtr gets a zero pointer
            // and throws InvalidOperationException.
            GCHandle.FromIntPtr(new IntPtr(lockHandle)).Free();
            // Clearing the pointer makes GetLockHandleTarget return null from now on.
            lockHandle = null;
        }
    }
}
