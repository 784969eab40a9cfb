/*
 * Supports a mixed managed and native C++ module in three parts: entry points into the C/C++
 * runtime and kernel DLLs, helpers that allocate, assign or destroy native structures reached
 * through raw pointers, and the module's load and unload sequence. Every Allocate* helper follows
 * one pattern: it rejects counts whose byte size would overflow 64 bits, sends blocks of 4096
 * bytes or more to vi and smaller nonzero blocks to @new, and returns null for zero. The Get*
 * accessors reach a shared remote-objects instance and turn any exception into a null result.
 * Loading keeps its failure message in a GC handle and counts successful entries in tq.
 * DomainUnload and Cleanup undo that count and run the exit callbacks, and a reference-counted
 * lock held through lockHandle guards setup of the exit-callback lists.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Diagnostics;
using System.Threading;
using msclr.interop.details;
using std;
using xv;
using galsafen.db.fr;
using CrtImplementationDetails;
using galsafen.fw.comm;

namespace CrtSupport
{
    internal unsafe partial class Module1
    {
        /// <summary>
        /// FixedAddressValueType keeps this static at one fixed address so native code can hold a
        /// pointer to it. DomainUnload swaps it to 1 with Interlocked.Exchange, so only the first
        /// caller that sees 0 runs the unload work; ResetUninitialized returns it to 0.
        /// </summary>
        [FixedAddressValueType]
        internal static int uninitialized;

        /// <summary>
        /// The Progress fields are only written here by the Reset* methods, which set them back to
        /// Progress.NotStarted.
        /// </summary>
        [FixedAddressValueType]
        internal static Progress vtablesProgress;

        [FixedAddressValueType]
        internal static Progress nativeProgress;

        /// <summary>
        /// While this stays 0, DomainUnload returns without touching tq or running any exit
        /// callback.
        /// </summary>
        [FixedAddressValueType]
        internal static int initialized;

        /// <summary>
        /// Cleared by ResetDefaultDomainFlag; nothing else here reads or writes it.
        /// </summary>
        [FixedAddressValueType]
        internal static bool isDefaultDomain;

        [FixedAddressValueType]
        internal static Progress perProcessProgress;

        [FixedAddressValueType]
        internal static Progress perAppDomainProgress;

        /// <summary>
        /// End marker of the app-domain exit list; _initatexit_app_domain sets it equal to the
        /// begin pointer, so the list starts empty.
        /// </summary>
        [FixedAddressValueType]
        internal static delegate*<void>* __onexitend_app_domain;

        /// <summary>
        /// Raw value of a GCHandle to the lock object, or null when no lock exists. GetLockHandle
        /// and SetLockObject work with it directly, the rest through GetLockHandleTarget,
        /// AllocLockHandle and FreeLockHandle.
        /// </summary>
        [FixedAddressValueType]
        internal static void* lockHandle;

        /// <summary>
        /// Counts AddLockRef calls not yet matched by ReleaseLockRef. AddLockRef resets it to 0
        /// whenever it has to create a new lock object, and FreeLockHandle runs when it falls back
        /// to 0.
        /// </summary>
        [FixedAddressValueType]
        internal static int lockRefCount;

        /// <summary>
        /// Capacity of the app-domain exit list in entries. It is set to 32, which with 8-byte
        /// pointers fills the 256-byte block allocated for the list.
        /// </summary>
        [FixedAddressValueType]
        internal static ulong __exit_list_size_app_domain;

        /// <summary>
        /// Holds the begin address only in EncodePointer form, so it has to go through
        /// DecodePointer before anything dereferences it.
        /// </summary>
        [FixedAddressValueType]
        internal static delegate*<void>* __onexitbegin_app_domain;

        /// <summary>
        /// Kernel32 call that reverses EncodePointer; it gives back the original address only for
        /// values encoded in the same process.
        /// </summary>
        [DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        [SecurityCritical]
        [SuppressUnmanagedCodeSecurity]
        public static extern unsafe void* DecodePointer(void* _Ptr);

        /// <summary>
        /// Kernel32 call that scrambles a pointer so a stored table address cannot be used until it
        /// passes through DecodePointer.
        /// </summary>
        [DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
        [SuppressUnmanagedCodeSecurity]
        [SecurityCritical]
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        public static extern unsafe void* EncodePointer(void* _Ptr);

        [DllImport(@"MSVCP140.dll", EntryPoint = "?_Copy_exception@details@std@@YAXPEAV12@PEBV12@@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern unsafe void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern unsafe void DeleteArraySized(void* /* void * */ p0, ulong p1);

        [DllImport(@"MSVCP140.dll", EntryPoint = "?_Destroy_exception@details@std@@YAXPEAV12@@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern unsafe void __std_exception_destroy(__std_exception_data* p0);

        [DllImport(Library, EntryPoint = "delete", CallingConvention = CallingConvention.Cdecl)]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern unsafe void delete(void* /* void * */ p0, ulong p1);

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern unsafe void* NewArray(ulong /* unsigned __int64 */ p0);

        [DllImport(@"VCRUNTIME140.dll", EntryPoint = "__CxxUnregisterExceptionObject", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern unsafe void __CxxUnregisterExceptionObject(void* /* void* */ p0, int p1);

        [DllImport(@"VCRUNTIME140.dll", EntryPoint = "__CxxQueryExceptionSize", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern int __CxxQueryExceptionSize();

        [DllImport(@"VCRUNTIME140.dll", EntryPoint = "__CxxDetectRethrow", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern unsafe int __CxxDetectRethrow(void /* void* */ * p0);

        [DllImport(@"VCRUNTIME140.dll", EntryPoint = "__CxxRegisterExceptionObject", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern unsafe int __CxxRegisterExceptionObject(void /* void* */ * p0, void /* void* */ * p1);

        [DllImport(@"VCRUNTIME140.dll", EntryPoint = "__CxxExceptionFilter", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern unsafe int __CxxExceptionFilter(void /* void* */ * p0, void /* void* */ * p1, int p2, void /* void* */ * p3);

        [DllImport(@"VCRUNTIME140.dll", EntryPoint = "memmove", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern unsafe void /* void * */ * memmove(void /* void* */ * p0, void /* const void* */ * p1, ulong /* size_t */ p2);

        [DllImport(@"MSVCP140.dll", EntryPoint = "?_Xout_of_range@std@@YAXPEBD@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern unsafe void ThrowOutOfRange(sbyte /* const char * */ * p0);

        [DllImport(Library, EntryPoint = "new", CallingConvention = CallingConvention.Cdecl)]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern unsafe void* @new(ulong /* unsigned __int64 */ p0);

        [DllImport(@"VCRUNTIME140.dll", EntryPoint = "_CxxThrowException", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern unsafe void _CxxThrowException(void /* void* */ * p0, _s__ThrowInfo* p1);

        [DllImport(@"UCRTBASE.dll", EntryPoint = "_invalid_parameter_noinfo_noreturn", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern void _invalid_parameter_noinfo_noreturn();

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern unsafe void DeleteArray(void* /* void * */ p0);

        /// <summary>
        /// Declared in Windows API order: code page, flags, UTF-16 source, source length, output
        /// buffer, output size, default char, and a pointer to the used-default flag.
        /// </summary>
        [DllImport(@"Kernel32.dll", EntryPoint = "WideCharToMultiByte", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern unsafe int WideCharToMultiByte(uint /* unsigned int */ p0, uint /* unsigned int */ p1, char* p2, int p3, sbyte /* char * */ * p4, int p5, sbyte /* const char * */ * p6, int /* int * */ * p7);

        [DllImport(@"VCRUNTIME140.dll", EntryPoint = "_Thrd_yield", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern void ThreadYield();

        [DllImport(@"VCRUNTIME140.dll", EntryPoint = "__std_type_info_compare", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern unsafe int __std_type_info_compare(__std_type_info_data* p0, __std_type_info_data* p1);

        [DllImport(@"UCRTBASE.dll", EntryPoint = "_errno", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern unsafe int* _errno();

        [DllImport(@"UCRTBASE.dll", EntryPoint = "_invalid_parameter_noinfo", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern void _invalid_parameter_noinfo();

        [DllImport(@"MSVCP140.dll", EntryPoint = "?_Xlength_error@std@@YAXPEBD@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern unsafe void ThrowLengthError(sbyte /* const char * */ * p0);

        [DllImport(@"UCRTBASE.dll", EntryPoint = "tolower", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern int tolower(int p0);

        [DllImport(@"VCRUNTIME140.dll", EntryPoint = "__FrameUnwindFilter", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

        [DllImport(@"VCRUNTIME140.dll", EntryPoint = "__current_exception_context", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern unsafe void** __current_exception_context();

        [DllImport(@"VCRUNTIME140.dll", EntryPoint = "__vcrt_terminate", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern void terminate();

        [DllImport(@"VCRUNTIME140.dll", EntryPoint = "__current_exception", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern unsafe void** __current_exception();

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern unsafe void* _getFiberPtrId();

        /// <summary>
        /// Runs the C runtime's exit-time cleanup without ending the process; NativeExitCallback
        /// calls it only while ts is set.
        /// </summary>
        [DllImport(@"UCRTBASE.dll", EntryPoint = "_cexit", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern void _cexit();

        [DllImport(@"KERNEL32.dll", EntryPoint = "Sleep", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern void Sleep(uint p0);

        [DllImport(@"UCRTBASE.dll", EntryPoint = "abort", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern void abort();

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern void __security_init_cookie();

        /// <summary>
        /// The first 8 bytes of a CharBuffer hold the array pointer, and DeleteArray releases that
        /// array; the CharBuffer struct itself is not freed here.
        /// </summary>
        internal unsafe static void FreeCharBuffer(CharBuffer* e)
        {
            DeleteArray((void*)*(long*)e);
        }

        internal unsafe static void DestroyStringStorage(StringStorage._Bxty* e)
        {
        }

        internal unsafe static void DestroyConsoleParser(ConsoleParser* e)
        {
        }

        /// <summary>
        /// Returns a fixed limit whatever string is passed.
        /// </summary>
        internal unsafe static ulong MaxStringSize(NativeString* e)
        {
            return 9223372036854775806ul;
        }

        internal unsafe static char* AllocateWideChars(CMyRemoteFileVisitor* e, ulong _Count)
        {
            if (_Count > 9223372036854775807ul)
            {
                vo();
            }

            ulong num = _Count * 2ul;
            void* pv;
            // Requests of 4096 bytes and up take a separate path through vi, smaller nonzero ones
            // go straight to @new, and a zero count yields null without allocating.
            if (num >= 4096ul)
            {
                pv = vi(num);
            }
            else if (num != 0ul)
            {
                pv = @new(num);
            }
            else
            {
                pv = null;
            }

            return (char*)pv;
        }

        /// <summary>
        /// Returns e without reading other, so neither object changes.
        /// </summary>
        internal unsafe static CFileTransferProgress* AssignFileTransferProgress(CFileTransferProgress* e, CFileTransferProgress* other)
        {
            return e;
        }

        internal unsafe static CFileTransferProgress* MoveAssignFileTransferProgress(CFileTransferProgress* e, CFileTransferProgress* other)
        {
            return e;
        }

        internal unsafe static void DestroyMemoryGuard(_Memory_guard* e)
        {
            wv((_Container_proxy*)e);
        }

        internal unsafe static void DestroyProgressLock(CFileTransferProgressImpl.CProgressManager.CLock* e)
        {
        }

        internal unsafe static void DestroySimpleTypes(_Simple_types* e)
        {
            wq(e);
        }

        internal unsafe static void DestroyContainerProxy(_Container_proxy* e)
        {
            wv(e);
        }

        /// <summary>
        /// The first 8 bytes of the entry hold a value that is handed to wq only when it is
        /// nonzero, so an entry that was never filled is skipped.
        /// </summary>
        internal unsafe static void DestroyRouterEntry(RMI_ROUTER_ENTRY* e)
        {
            ulong num = (ulong)(*(long*)e);
            if (num != 0)
            {
                wq(num);
            }
        }

        /// <summary>
        /// Stores only the node pointer in the iterator's first 8 bytes; _Plist is accepted but not
        /// stored.
        /// </summary>
        internal unsafe static _Tree_const_iterator* InitTreeIterator(_Tree_const_iterator* e, _Tree_node* _Pnode, _Tree_val* _Plist)
        {
            *(long*)e = (long)_Pnode;
            return e;
        }

        /// <summary>
        /// Allocates _Count packets of 24 bytes. The bound 768614336404564650 is
        /// floor((2^64−1)/24), the largest count whose size still fits in 64 bits; larger counts go
        /// to vo. Example: 200 packets give 4800 bytes and take the vi path.
        /// </summary>
        internal unsafe static _RMI_MESSAGE_PACKET* AllocateMessagePackets(MessagePacketAllocator* e, ulong _Count)
        {
            if (_Count > 768614336404564650ul)
            {
                vo();
            }

            ulong num = _Count * 24ul;
            void* pv;
            if (num >= 4096ul)
            {
                pv = vi(num);
            }
            else if (num != 0ul)
            {
                pv = @new(num);
            }
            else
            {
                pv = null;
            }

            return (_RMI_MESSAGE_PACKET*)pv;
        }

        internal unsafe static _Tree_node* AllocateTreeNodes(TreeNodeAllocator* e, ulong _Count)
        {
            if (_Count > 192153584101141162ul)
            {
                vo();
            }

            ulong num = _Count * 96ul;
            void* pv;
            if (num >= 4096ul)
            {
                pv = vi(num);
            }
            else if (num != 0ul)
            {
                pv = @new(num);
            }
            else
            {
                pv = null;
            }

            return (_Tree_node*)pv;
        }

        internal unsafe static void DestroyExternalResponse(_RMI_EXTERNAL_RESPONSE* e)
        {
            yd((_RMI_EXTERNAL_MESSAGE*)e);
        }

        /// <summary>
        /// Always reports that no deleter of the requested type is present by returning null.
        /// </summary>
        internal unsafe static void* GetDeleter(_Ref_count_base* e, type_info* typeInfo)
        {
            return null;
        }

        internal unsafe static void DestroyRefCount(_Ref_count_base* e)
        {
        }

        /// <summary>
        /// Frees the 1-byte block whose address sits in the first 8 bytes of the context, and only
        /// when that address is nonzero; the size passed to delete must match the size the block
        /// was allocated with.
        /// </summary>
        internal unsafe static void DestroyClientConnectionContext(_RMI_CLIENT_CONNECTION_CONTEXT* e)
        {
            ulong num = (ulong)(*(long*)e);
            if (num != 0)
            {
                delete((void*)num, 1ul);
            }
        }

        internal unsafe static void DestroyParserParametersHolder(CParserParametersHolder* e)
        {
        }

        /// <summary>
        /// Adds one to ka and returns the new value, so the first call on a fresh counter returns
        /// 1. The increment is a plain read-modify-write.
        /// </summary>
        internal static int IncrementProgressCounter()
        {
            ka = ka + 1;
            return ka;
        }

        internal unsafe static CCancellationManager* AssignCancellationManager(CCancellationManager* e, CCancellationManager* other)
        {
            return e;
        }

        internal unsafe static CCancellationManager* MoveAssignCancellationManager(CCancellationManager* e, CCancellationManager* other)
        {
            return e;
        }

        /// <summary>
        /// zw does the copy from other into e; e is returned so assignments can be chained.
        /// </summary>
        internal unsafe static CRemoteFileTransfer* AssignRemoteFileTransfer(CRemoteFileTransfer* e, CRemoteFileTransfer* other)
        {
            zw(e, other);
            return e;
        }

        internal unsafe static void DestroyFileName(CFileName* e)
        {
            abb(e);
        }

        internal unsafe static void DestroyFileTransferOptions(CFileTransferOptions* e)
        {
            abc(e);
        }

        internal unsafe static void DestroyFileTransferConfiguration(CFileTransferConfiguration* e)
        {
        }

        internal unsafe static void DestroyFileInfo(CFileInfo* e)
        {
        }

        internal unsafe static void DestroyFile(CFile* e)
        {
        }

        internal unsafe static void DestroyDirectoryInfo(CDirectoryInfo* e)
        {
        }

        internal unsafe static void DestroyVisitFileResult(CVisitFileResult* e)
        {
            abg(e);
        }

        /// <summary>
        /// The first 8 bytes hold the owned implementation pointer. If it is non-null, acq runs on
        /// the object first and then its 72-byte block is released; the size given to delete has to
        /// match the size used when it was allocated.
        /// </summary>
        internal unsafe static void DestroyRemoteFileTransferImplPtr(RemoteFileTransferImplPtr* e)
        {
            CRemoteFileTransferImpl* value = (CRemoteFileTransferImpl*)*(long*)e;
            if (value != null)
            {
                acq(value);
                delete((void*)value, 72ul);
            }
        }

        /// <summary>
        /// Allocates _Count strings of 32 bytes. The bound 576460752303423487 equals
        /// floor((2^64−1)/32), so the multiply stays in range. Example: 128 strings give exactly
        /// 4096 bytes, which reaches the threshold and goes to vi.
        /// </summary>
        internal unsafe static NativeString* AllocateStrings(NativeStringAllocator* e, ulong _Count)
        {
            if (_Count > 576460752303423487ul)
            {
                vo();
            }

            ulong num = _Count * 32ul;
            void* pv;
            if (num >= 4096ul)
            {
                pv = vi(num);
            }
            else if (num != 0ul)
            {
                pv = @new(num);
            }
            else
            {
                pv = null;
            }

            return (NativeString*)pv;
        }

        internal unsafe static void DestroyRemoteFileTransferImplBase(CRemoteFileTransferImplBase* e)
        {
        }

        /// <summary>
        /// Convenience form that passes a local exception slot, so any failure inside is dropped
        /// and the caller only sees a null result.
        /// </summary>
        internal static unsafe RemoteFileTransfer GetFileTransfer(CRemoteFileTransferImpl* e)
        {
            Exception nestedException = null;
            return GetFileTransfer(e, ref nestedException);
        }

        /// <summary>
        /// Reaches the shared remote-objects instance through the implementation's base and asks it
        /// for the file-transfer object. On any exception it returns null, and it records the
        /// exception only if nestedException is still null, so the first failure across several
        /// calls sharing the slot is kept.
        /// </summary>
        internal static unsafe RemoteFileTransfer GetFileTransfer(CRemoteFileTransferImpl* e, ref Exception nestedException)
        {
            try
            {
                return GetRemoteObjects((CRemoteImplBase*)e).GetFileTransfer();
            }
            catch (Exception ex)
            {
                if (nestedException == null)
                {
                    nestedException = ex;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds the client logger from a fixed logger name and a fixed category string.
        /// </summary>
        internal static unsafe ClientLogger GetFileTransferLogger(CRemoteFileTransferImpl* e)
        {
            return LogManager.GetClientLogger("xv::db::fr::CRemoteFileTransfer", "xv fr client");
        }

        /// <summary>
        /// Same pre-increment pattern as IncrementProgressCounter, applied to mu.
        /// </summary>
        internal static int IncrementFileTransferCounter()
        {
            mu = mu + 1;
            return mu;
        }

        /// <summary>
        /// acy does the copy from other into e; e is returned for chaining.
        /// </summary>
        internal unsafe static CRemoteImage* AssignRemoteImage(CRemoteImage* e, CRemoteImage* other)
        {
            acy(e, other);
            return e;
        }

        internal unsafe static void DestroyMsgFree(_MSGFREE* e)
        {
            afd(e);
        }

        internal unsafe static void DestroyRegisterClient(_RMI_REGISTER_CLIENT* e)
        {
            afe(e);
        }

        internal unsafe static void DestroyIntVector(IntVector* e)
        {
            aff(e);
        }

        internal unsafe static void DestroyUnregisterClient(_RMI_UNREGISTER_CLIENT* e)
        {
            afg(e);
        }

        internal unsafe static void DestroyUnregisterClientResponse(RMI_UNREGISTER_CLIENT_RESPONSE* e)
        {
        }

        internal unsafe static void DestroyClientWrapperMessage(_RMI_CLIENT_WRAPPER_MESSAGE* e)
        {
        }

        internal unsafe static void DestroyMsgRemoved(_MSGREMOVED* e)
        {
            afh(e);
        }

        internal unsafe static void DestroyMakeCallOutput(_RMI_MAKE_CALL_OUTPUT* e)
        {
            afi(e);
        }

        internal unsafe static void DestroyMakeCallInput(_RMI_MAKE_CALL_INPUT* e)
        {
            afj(e);
        }

        internal unsafe static void DestroyServerWrapperMessage(_RMI_SERVER_WRAPPER_MESSAGE* e)
        {
        }

        internal unsafe static void DestroyPublicProcedure(_RMI_PUBLIC_PROCEDURE* e)
        {
        }

        internal unsafe static void DestroyTranslatedInputOutput(_RMI_TRANSLATED_INPUT_OUTPUT* e)
        {
        }

        internal unsafe static void DestroyRegisterEntity(_RMI_REGISTER_ENTITY* e)
        {
        }

        internal unsafe static void DestroyIntRange(IntVector* e, int* _First, int* _Last)
        {
        }

        /// <summary>
        /// Same teardown as DestroyRemoteFileTransferImplPtr: ahk runs on the non-null
        /// implementation, then its 72-byte block is released.
        /// </summary>
        internal unsafe static void DestroyRemoteImageImplPtr(RemoteImageImplPtr* e)
        {
            CRemoteImageImpl* value = (CRemoteImageImpl*)*(long*)e;
            if (value != null)
            {
                ahk(value);
                delete((void*)value, 72ul);
            }
        }

        internal unsafe static int* AllocateInts(Proxy* e, ulong _Count)
        {
            if (_Count > 4611686018427387903ul)
            {
                vo();
            }

            ulong num = _Count * 4ul;
            void* pv;
            if (num >= 4096ul)
            {
                pv = vi(num);
            }
            else if (num != 0ul)
            {
                pv = @new(num);
            }
            else
            {
                pv = null;
            }

            return (int*)pv;
        }

        internal unsafe static void DestroyPointer(Pointer* e)
        {
        }

        /// <summary>
        /// The entry's first 8 bytes are passed to afd only when nonzero, the same routine
        /// DestroyMsgFree uses on a whole message.
        /// </summary>
        internal unsafe static void DestroyLockRequestEntry(RMI_LOCK_REQUEST_ENTRY* e)
        {
            ulong num = (ulong)(*(long*)e);
            if (num != 0)
            {
                afd(num);
            }
        }

        /// <summary>
        /// The nonzero value in the first 8 bytes goes to afh, the routine DestroyMsgRemoved also
        /// calls.
        /// </summary>
        internal unsafe static void DestroyMessageEntry(RMI_MESSAGE_ENTRY* e)
        {
            ulong num = (ulong)(*(long*)e);
            if (num != 0)
            {
                afh(num);
            }
        }

        /// <summary>
        /// The nonzero value in the first 8 bytes goes to aff, the routine DestroyIntVector also
        /// calls.
        /// </summary>
        internal unsafe static void DestroyMessageRequestEntry(RMI_MESSAGE_REQUEST_ENTRY* e)
        {
            ulong num = (ulong)(*(long*)e);
            if (num != 0)
            {
                aff(num);
            }
        }

        /// <summary>
        /// Allocates _Count doubles of 8 bytes; the bound 2305843009213693951 is (2^64−8)/8.
        /// Example: 512 doubles give 4096 bytes and take the vi path.
        /// </summary>
        internal unsafe static double* AllocateDoubles(CMyRemoteImage* e, ulong _Count)
        {
            if (_Count > 2305843009213693951ul)
            {
                vo();
            }

            ulong num = _Count * 8ul;
            void* pv;
            if (num >= 4096ul)
            {
                pv = vi(num);
            }
            else if (num != 0ul)
            {
                pv = @new(num);
            }
            else
            {
                pv = null;
            }

            return (double*)pv;
        }

        /// <summary>
        /// The identity check matters: with e equal to _Right, uz would run on the source itself
        /// before uy copies from it. Assigning a string to itself therefore does nothing.
        /// </summary>
        internal unsafe static NativeString* AssignString(NativeString* e, NativeString* _Right)
        {
            if (e != _Right)
            {
                uz(e);
                uy(e, _Right);
            }

            return e;
        }

        internal static unsafe RemoteImage GetImage(CRemoteImageImpl* e)
        {
            Exception nestedException = null;
            return GetImage(e, ref nestedException);
        }

        /// <summary>
        /// Same pattern as the file-transfer accessor: it returns the image object from the shared
        /// remote objects, or null after recording the first exception in nestedException.
        /// </summary>
        internal static unsafe RemoteImage GetImage(CRemoteImageImpl* e, ref Exception nestedException)
        {
            try
            {
                return GetRemoteObjects((CRemoteImplBase*)e).GetImage();
            }
            catch (Exception ex)
            {
                if (nestedException == null)
                {
                    nestedException = ex;
                }
            }

            return null;
        }

        internal static unsafe ClientLogger GetImageLogger(CRemoteImageImpl* e)
        {
            return LogManager.GetClientLogger("xv::db::fr::CRemoteImage", "xv fr client");
        }

        /// <summary>
        /// Pre-increments pt and returns the new value.
        /// </summary>
        internal static int IncrementImageCounter()
        {
            pt = pt + 1;
            return pt;
        }

        /// <summary>
        /// Pre-increments ps and returns the new value.
        /// </summary>
        internal static int IncrementObjectsCounter()
        {
            ps = ps + 1;
            return ps;
        }

        /// <summary>
        /// Treats both objects as unique_ptr and lets auv transfer the contents; the two assign
        /// variants differ only in calling auv or aio.
        /// </summary>
        internal unsafe static CRemoteObjects* AssignRemoteObjects(CRemoteObjects* e, CRemoteObjects* other)
        {
            auv((unique_ptr*)e, (unique_ptr*)other);
            return e;
        }

        internal unsafe static CRemoteObjects* MoveAssignRemoteObjects(CRemoteObjects* e, CRemoteObjects* other)
        {
            aio((unique_ptr*)e, (unique_ptr*)other);
            return e;
        }

        internal unsafe static CRemoteObjects* CreateRemoteObjects(CRemoteObjects* e, NativeString* serverUrl)
        {
            CRemoteObjectsImpl* ptr = (CRemoteObjectsImpl*)@new(64ul);
            bool flag = false;
            CRemoteObjectsImpl* ptr2;
            try
            {
                if (ptr != null)
                {
                    ptr2 = ConstructRemoteObjectsImpl(ptr, serverUrl);
                }
                else
                {
                    ptr2 = null;
                }

                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    delete((void*)ptr, 64ul);
                }
            }

            aiq((unique_ptr*)e, ptr2);
            return e;
        }

        /// <summary>
        /// Same allocate-construct-adopt sequence as the one-argument form, with
        /// customConfigFilePath passed to the constructor as well; the raw block is freed only if
        /// construction throws.
        /// </summary>
        internal unsafe static CRemoteObjects* CreateRemoteObjects(CRemoteObjects* e, NativeString* serverUrl, NativeString* customConfigFilePath)
        {
            CRemoteObjectsImpl* ptr = (CRemoteObjectsImpl*)@new(64ul);
            bool flag = false;
            CRemoteObjectsImpl* ptr2;
            try
            {
                if (ptr != null)
                {
                    ptr2 = ConstructRemoteObjectsImpl(ptr, serverUrl, customConfigFilePath);
                }
                else
                {
                    ptr2 = null;
                }

                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    delete((void*)ptr, 64ul);
                }
            }

            aiq((unique_ptr*)e, ptr2);
            return e;
        }

        internal unsafe static void DestroyRemoteObjectsImpl(CRemoteObjectsImpl* e)
        {
        }

        internal unsafe static CRemoteRecovery* AssignRemoteRecovery(CRemoteRecovery* e, CRemoteRecovery* other)
        {
            aje(e, other);
            return e;
        }

        /// <summary>
        /// A non-null implementation is torn down by ajt and its 72-byte block released; a null
        /// pointer is left alone.
        /// </summary>
        internal unsafe static void DestroyRemoteRecoveryImplPtr(RemoteRecoveryImplPtr* e)
        {
            CRemoteRecoveryImpl* value = (CRemoteRecoveryImpl*)*(long*)e;
            if (value != null)
            {
                ajt(value);
                delete((void*)value, 72ul);
            }
        }

        internal unsafe static void DestroyRemoteRecoveryImplBase(CRemoteRecoveryImplBase* e)
        {
        }

        internal unsafe static RemoteRecovery GetRecovery(CRemoteRecoveryImpl* e)
        {
            Exception nestedException = null;
            return GetRecovery(e, ref nestedException);
        }

        /// <summary>
        /// Returns the recovery object from the shared remote objects, or null after keeping the
        /// first exception seen in nestedException.
        /// </summary>
        internal unsafe static RemoteRecovery GetRecovery(CRemoteRecoveryImpl* e, ref Exception nestedException)
        {
            try
            {
                return GetRemoteObjects((CRemoteImplBase*)e).GetRecovery();
            }
            catch (Exception ex)
            {
                if (nestedException == null)
                {
                    nestedException = ex;
                }
            }

            return null;
        }

        internal unsafe static ClientLogger GetRecoveryLogger(CRemoteRecoveryImpl* e)
        {
            return LogManager.GetClientLogger("xv::db::fr::CRemoteRecovery", "xv fr client");
        }

        internal unsafe static CRemoteRegistry* AssignRemoteRegistry(CRemoteRegistry* e, CRemoteRegistry* other)
        {
            ajz(e, other);
            return e;
        }

        /// <summary>
        /// Same owned-pointer teardown, with akx as the cleanup call before the 72-byte block is
        /// released.
        /// </summary>
        internal unsafe static void DestroyRemoteRegistryImplPtr(RemoteRegistryImplPtr* e)
        {
            CRemoteRegistryImpl* value = (CRemoteRegistryImpl*)*(long*)e;
            if (value != null)
            {
                akx(value);
                delete((void*)value, 72ul);
            }
        }

        internal unsafe static void DestroyRemoteRegistryImplBase(CRemoteRegistryImplBase* e)
        {
        }

        internal unsafe static RemoteRegistry GetRegistry(CRemoteRegistryImpl* e)
        {
            Exception nestedException = null;
            return GetRegistry(e, ref nestedException);
        }

        /// <summary>
        /// Returns the registry object from the shared remote objects, or null after keeping the
        /// first exception seen in nestedException.
        /// </summary>
        internal unsafe static RemoteRegistry GetRegistry(CRemoteRegistryImpl* e, ref Exception nestedException)
        {
            try
            {
                return GetRemoteObjects((CRemoteImplBase*)e).GetRegistry();
            }
            catch (Exception ex)
            {
                if (nestedException == null)
                {
                    nestedException = ex;
                }
            }

            return null;
        }

        internal unsafe static ClientLogger GetRegistryLogger(CRemoteRegistryImpl* e)
        {
            return LogManager.GetClientLogger("xv::db::fr::CRemoteRegistry", "xv fr client");
        }

        /// <summary>
        /// Raised when cleanup after a load failure throws too, so both the original and the
        /// cleanup exception travel with the error.
        /// </summary>
        internal static void ThrowNestedModuleLoadException(global::System.Exception innerException, global::System.Exception nestedException)
        {
            throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
        }

        internal static void ThrowModuleLoadException(string? errorMessage)
        {
            throw new ModuleLoadException(errorMessage);
        }

        internal static void ThrowModuleLoadException(string? errorMessage, global::System.Exception innerException)
        {
            throw new ModuleLoadException(errorMessage, innerException);
        }

        /// <summary>
        /// Registers the handler with ModuleUninitializer, which is how DomainUnload is hooked up
        /// by RegisterUnloadEvents.
        /// </summary>
        internal static void AddUnloadHandler(EventHandler handler)
        {
            ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
        }

        /// <summary>
        /// Reads __scrt_native_dllmain_reason and returns false when it is 0 or 1, true for any
        /// larger value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool __scrt_is_safe_for_managed_code()
        {
            uint num = __scrt_native_dllmain_reason;
            if (num <= 1)
            {
                return false;
            }

            return true;
        }

        [SecuritySafeCritical]
        internal unsafe static int KeepAliveCallback(void* cookie)
        {
            GC.KeepAlive(int.MaxValue);
            return 0;
        }

        /// <summary>
        /// True when ali() holds and tp is clear, or when alj() holds, tv is clear and native
        /// startup is still uninitialized. NativeExitCallback clears tp and tv, which makes this
        /// test pass again after an exit.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [SecuritySafeCritical]
        internal static bool ShouldInitializeNative()
        {
            int result;
            if ((ali() && !tp) || (alj() && !tv && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized))
            {
                result = 1;
            }
            else
            {
                result = 0;
            }

            return (byte)result != 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool GetNativeFlag()
        {
            return tn;
        }

        internal static void ResetInitialized()
        {
            initialized = 0;
        }

        internal static void ResetUninitialized()
        {
            uninitialized = 0;
        }

        internal static void ResetDefaultDomainFlag()
        {
            isDefaultDomain = false;
        }

        internal static void ResetPerProcessProgress()
        {
            perProcessProgress = Progress.NotStarted;
        }

        internal static void ResetVtablesProgress()
        {
            vtablesProgress = Progress.NotStarted;
        }

        internal static void ResetPerAppDomainProgress()
        {
            perAppDomainProgress = Progress.NotStarted;
        }

        internal static void ResetNativeProgress()
        {
            nativeProgress = Progress.NotStarted;
        }

        /// <summary>
        /// Sets the failure message before calling alm, so if alm throws, any later GetRootString
        /// on e, such as the one in InitializeLanguageSupport's failure path, reports this step.
        /// </summary>
        [SecuritySafeCritical]
        internal unsafe static void InitializeDefaultDomain(LanguageSupport* e)
        {
            SetRootString((GcRootString*)e, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
            alm();
        }

        /// <summary>
        /// Records the failure message first, then hooks DomainUnload into the module's unload
        /// notifications.
        /// </summary>
        [SecurityCritical]
        [DebuggerStepThrough]
        internal unsafe static void RegisterUnloadEvents(LanguageSupport* e)
        {
            SetRootString((GcRootString*)e, "The C++ module failed to load during registration for the unload events.\n");
            AddUnloadHandler(new EventHandler(DomainUnload));
        }

        [SecurityCritical]
        internal static void RunAppExitCallbacks()
        {
            _app_exit_callback();
        }

        /// <summary>
        /// Runs _exit_callback, then clears tp. Only while ts is set does it run _cexit, mark
        /// native startup uninitialized and clear ts, so native runtime teardown happens at most
        /// once per ts set. Clearing tv lets ShouldInitializeNative allow another startup.
        /// </summary>
        [SecurityCritical]
        internal unsafe static int NativeExitCallback(void* cookie)
        {
            _exit_callback();
            tp = false;
            if (ts)
            {
                _cexit();
                __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
                ts = false;
            }

            tv = false;
            return 0;
        }

        /// <summary>
        /// Acts only after initialization and only for the first caller, since the exchange returns
        /// the old value 0 just once. The tq decrement happens before the app exit callbacks run,
        /// but amd is called only when that decrement reached zero.
        /// </summary>
        [PrePrepareMethod]
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        [SecurityCritical]
        internal static void DomainUnload(object? sender, EventArgs args)
        {
            if (initialized != 0 && Interlocked.Exchange(ref uninitialized, 1) == 0)
            {
                bool num = Interlocked.Decrement(ref tq) == 0;
                RunAppExitCallbacks();
                if (num)
                {
                    amd();
                }
            }
        }

        /// <summary>
        /// Undoes the tq increment made by InitializeLanguageSupport and runs the app exit
        /// callbacks, calling amd when the count reaches zero. A failure here is wrapped together
        /// with the original load error, and non-Exception throws are covered by the bare catch.
        /// </summary>
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        [SecurityCritical]
        [DebuggerStepThrough]
        internal unsafe static void Cleanup(LanguageSupport* e, global::System.Exception innerException)
        {
            try
            {
                bool num = Interlocked.Decrement(ref tq) == 0;
                RunAppExitCallbacks();
                if (num)
                {
                    amd();
                }
            }
            catch (global::System.Exception nestedException)
            {
                ThrowNestedModuleLoadException(innerException, nestedException);
            }
            catch
            {
                ThrowNestedModuleLoadException(innerException, null);
            }
        }

        /// <summary>
        /// A LanguageSupport is used here as a GcRootString, so constructing it just allocates the
        /// GC handle that later holds the failure message.
        /// </summary>
        [SecurityCritical]
        internal unsafe static LanguageSupport* ConstructLanguageSupport(LanguageSupport* e)
        {
            ConstructRoot((GcRootString*)e);
            return e;
        }

        /// <summary>
        /// Frees the GC handle created by ConstructLanguageSupport; after this, Get/SetRootString
        /// on the same pointer must not be called.
        /// </summary>
        [SecurityCritical]
        internal unsafe static void DestroyLanguageSupport(LanguageSupport* e)
        {
            FreeRoot((GcRootString*)e);
        }

        /// <summary>
        /// Order matters: the message is set first, then tq is incremented, then ama runs. The
        /// increment and flag sit in a finally block inside a constrained region, so they cannot be
        /// split by an asynchronous exception, and flag tells the catch blocks whether tq must be
        /// undone through Cleanup. Whichever message is in the root string when ama fails becomes
        /// the ModuleLoadException text.
        /// </summary>
        [DebuggerStepThrough]
        [SecurityCritical]
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        internal unsafe static void InitializeLanguageSupport(LanguageSupport* e)
        {
            bool flag = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                SetRootString((GcRootString*)e, "The C++ module failed to load.\n");
                RuntimeHelpers.PrepareConstrainedRegions();
                try
                {
                }
                finally
                {
                    Interlocked.Increment(ref tq);
                    flag = true;
                }

                ama(e);
            }
            catch (global::System.Exception innerException)
            {
                if (flag)
                {
                    Cleanup(e, innerException);
                }

                ThrowModuleLoadException(GetRootString((GcRootString*)e), innerException);
            }
            catch
            {
                if (flag)
                {
                    Cleanup(e, null);
                }

                ThrowModuleLoadException(GetRootString((GcRootString*)e), null);
            }
        }

        /// <summary>
        /// Reads the GCHandle value stored in the first 8 bytes and returns its target as a string;
        /// ConstructRoot must have run first.
        /// </summary>
        [SecuritySafeCritical]
        internal unsafe static string GetRootString(GcRootString* e)
        {
            IntPtr intPtr = new IntPtr(*(long*)e);
            GCHandle gCHandle = (GCHandle)intPtr;
            return (string)gCHandle.Target;
        }

        /// <summary>
        /// Replaces the handle's target without allocating a new handle, so the slot can be
        /// overwritten any number of times while loading.
        /// </summary>
        [DebuggerStepThrough]
        [SecurityCritical]
        internal unsafe static GcRootString* SetRootString(GcRootString* e, string? t)
        {
            IntPtr intPtr = new IntPtr(*(long*)e);
            GCHandle gCHandle = (GCHandle)intPtr;
            gCHandle.Target = t;
            return e;
        }

        /// <summary>
        /// Frees the handle and zeroes the slot, so the stored value no longer refers to a freed
        /// handle.
        /// </summary>
        [DebuggerStepThrough]
        [SecurityCritical]
        internal unsafe static void FreeRoot(GcRootString* e)
        {
            IntPtr intPtr = new IntPtr(*(long*)e);
            GCHandle gCHandle = (GCHandle)intPtr;
            gCHandle.Free();
            *(long*)e = 0L;
        }

        /// <summary>
        /// Allocates a handle with a null target and stores its integer value in the first 8 bytes
        /// of e.
        /// </summary>
        [SecuritySafeCritical]
        [DebuggerStepThrough]
        internal unsafe static GcRootString* ConstructRoot(GcRootString* e)
        {
            IntPtr num = (IntPtr)GCHandle.Alloc(null);
            *(long*)e = (long)num.ToPointer();
            return e;
        }

        /// <summary>
        /// Returns the lock's GCHandle boxed as a ValueType, or null when lockHandle is null.
        /// </summary>
        [DebuggerStepThrough]
        [SecurityCritical]
        internal unsafe static ValueType? GetLockHandle()
        {
            if (lockHandle != null)
            {
                IntPtr ptr = new IntPtr(lockHandle);
                return (ValueType)GCHandle.FromIntPtr(ptr);
            }

            return null;
        }

        /// <summary>
        /// Clears lockHandle before AllocLockHandle runs, so the old handle value is discarded
        /// without being freed here.
        /// </summary>
        [DebuggerStepThrough]
        [SecurityCritical]
        internal unsafe static void SetLockObject(object value)
        {
            lockHandle = null;
            AllocLockHandle(value);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        [DebuggerStepThrough]
        [SecurityCritical]
        internal static bool IsLockCreated()
        {
            int result;
            if (GetLockHandleTarget() == null)
            {
                result = 0;
            }
            else
            {
                result = 1;
            }

            return (byte)result != 0;
        }

        /// <summary>
        /// If no lock object exists yet, a new one is created and the count restarted at 0; the
        /// count then goes up by one. Example: the first call leaves lockRefCount at 1.
        /// </summary>
        [DebuggerStepThrough]
        [SecurityCritical]
        internal static void AddLockRef()
        {
            if (!IsLockCreated())
            {
                SetLockObject(new object());
                lockRefCount = 0;
            }

            lockRefCount = lockRefCount + 1;
        }

        /// <summary>
        /// Decrements the count and frees the handle when it reaches zero; calls must pair with
        /// AddLockRef, or the free comes too early or never.
        /// </summary>
        [DebuggerStepThrough]
        [SecurityCritical]
        internal static void ReleaseLockRef()
        {
            lockRefCount = lockRefCount + -1;
            if (lockRefCount == 0)
            {
                FreeLockHandle();
            }
        }

        /// <summary>
        /// Monitor.Enter on the object behind the handle; the lock must already exist.
        /// </summary>
        [DebuggerStepThrough]
        [SecurityCritical]
        internal static void EnterLock()
        {
            Monitor.Enter(GetLockHandleTarget());
        }

        [DebuggerStepThrough]
        [SecurityCritical]
        internal static void ExitLock()
        {
            Monitor.Exit(GetLockHandleTarget());
        }

        /// <summary>
        /// Enters only when a lock exists and reports whether it did, so callers know whether a
        /// matching TryExitLock is needed.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DebuggerStepThrough]
        [SecurityCritical]
        internal static bool TryEnterLock()
        {
            bool result = false;
            if (IsLockCreated())
            {
                EnterLock();
                result = true;
            }

            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        [DebuggerStepThrough]
        [SecurityCritical]
        internal static bool TryExitLock()
        {
            bool result = false;
            if (IsLockCreated())
            {
                ExitLock();
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Takes a reference, creating the lock if needed, and reports whether a lock exists
        /// afterwards. Each call that returns must be balanced by ReleaseLock.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DebuggerStepThrough]
        [SecurityCritical]
        internal static bool AcquireLock()
        {
            AddLockRef();
            return IsLockCreated();
        }

        [DebuggerStepThrough]
        [SecurityCritical]
        internal static void ReleaseLock()
        {
            ReleaseLockRef();
        }

        /// <summary>
        /// When AcquireLock succeeds, it allocates 256 bytes for an exit-callback list, stores the
        /// encoded address as both begin and end (an empty list) and sets capacity to 32 entries.
        /// It returns 1 on success and 0 otherwise.
        /// </summary>
        [DebuggerStepThrough]
        [SecurityCritical]
        internal unsafe static int _initatexit_m()
        {
            bool flag = true;
            int num = 0;
            if (AcquireLock() == flag)
            {
                IntPtr intPtr = Marshal.AllocHGlobal(256);
                uh = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
                ul = uh;
                ui = 32ul;
                num = 1;
            }

            return num;
        }

        /// <summary>
        /// Same setup as _initatexit_m but for the app-domain list fields. It returns 1 even when
        /// the lock could not be acquired.
        /// </summary>
        [DebuggerStepThrough]
        [SecurityCritical]
        internal unsafe static int _initatexit_app_domain()
        {
            bool flag = true;
            if (AcquireLock() == flag)
            {
                IntPtr intPtr = Marshal.AllocHGlobal(256);
                __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
                __onexitend_app_domain = __onexitbegin_app_domain;
                __exit_list_size_app_domain = 32ul;
            }

            return 1;
        }

        /// <summary>
        /// Uses the module that contains ThisModule, so tokens are resolved against this assembly's
        /// metadata.
        /// </summary>
        [DebuggerStepThrough]
        internal static ModuleHandle GetModuleHandle()
        {
            return typeof(ThisModule).Module.ModuleHandle;
        }

        /// <summary>
        /// The incoming pointer value is really a method metadata token. Its low 32 bits are
        /// resolved in this module to a method handle, whose native entry point is returned as a
        /// callable function pointer.
        /// </summary>
        [DebuggerStepThrough]
        [SecurityCritical]
        internal unsafe static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
        {
            ModuleHandle moduleHandle = GetModuleHandle();
            RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((int)(nint)methodToken);
            IntPtr functionPointer = methodHandle.GetFunctionPointer();
            return (delegate*<void*>)functionPointer.ToPointer();
        }
    }
}
