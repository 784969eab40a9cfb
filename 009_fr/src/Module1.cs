/*
 * Declares the native entry points a mixed managed and native C++ module calls, together with the
 * managed helpers that load it and tear it down. Most imports take raw pointers, so callers own
 * every buffer, string and out slot they pass. The helpers fall into three groups: allocate and
 * destroy routines for native container types, lazy configuration calls that share hf, and module
 * lifecycle code. Initialize increments the shared counter id and runs rj. On failure it calls
 * Cleanup, which, like OnDomainUnload, decrements id, runs the app exit callbacks and calls rm
 * once the count reaches zero. A reference-counted lock object, held through lockHandle and
 * lockRefCount, gates the exit-list setup in _initatexit_m and _initatexit_app_domain.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.ServiceModel;

internal partial class Module1
{
   /// <summary>
   /// Set to 1 by the first OnDomainUnload call that gets past its Interlocked.Exchange, so the
   /// exit callbacks run at most once until ResetUninitializeStarted clears it.
   /// FixedAddressValueType pins each of these statics at one address for the life of the app
   /// domain, so native code can keep pointers to them.
   /// </summary>
   [FixedAddressValueType()]
   internal static int uninitializeStarted;

   /// <summary>
   /// Only ResetNativeProgress writes this field in this class, setting it back to
   /// Progress.NotStarted.
   /// </summary>
   [FixedAddressValueType()]
   internal static CrtImplementationDetails.Progress nativeProgress;

   /// <summary>
   /// Only ResetPerAppDomainProgress writes this field in this class, setting it to
   /// Progress.NotStarted.
   /// </summary>
   [FixedAddressValueType()]
   internal static CrtImplementationDetails.Progress perAppDomainProgress;

   /// <summary>
   /// OnDomainUnload does nothing while this is 0. ResetEntered clears it, and nothing in this
   /// class sets it to a non-zero value.
   /// </summary>
   [FixedAddressValueType()]
   internal static int entered;

   /// <summary>
   /// Cleared by ResetIsDefaultDomain; no other member of this class reads or writes it.
   /// </summary>
   [FixedAddressValueType()]
   internal static bool isDefaultDomain;

   /// <summary>
   /// Reset to Progress.NotStarted by ResetPerProcessProgress and written nowhere else in this
   /// class.
   /// </summary>
   [FixedAddressValueType()]
   internal static CrtImplementationDetails.Progress perProcessProgress;

   /// <summary>
   /// Reset to Progress.NotStarted by ResetVtablesProgress and written nowhere else in this class.
   /// </summary>
   [FixedAddressValueType()]
   internal static CrtImplementationDetails.Progress vtablesProgress;

   /// <summary>
   /// _initatexit_app_domain sets this equal to __onexitbegin_app_domain, so right after setup
   /// begin and end hold the same encoded value.
   /// </summary>
   [FixedAddressValueType()]
   internal unsafe static delegate*<void>* __onexitend_app_domain;

   /// <summary>
   /// Raw value of the GCHandle for the lock object, or null when no handle is stored.
   /// GetLockHandle rebuilds a GCHandle from it, and SetLockObject clears it before calling
   /// AllocLockHandle.
   /// </summary>
   [FixedAddressValueType()]
   internal unsafe static void* lockHandle;

   /// <summary>
   /// Counts AddLockReference calls not yet matched by RemoveLockReference. The call that brings it
   /// back to 0 runs FreeLockHandle.
   /// </summary>
   [FixedAddressValueType()]
   internal static int lockRefCount;

   /// <summary>
   /// Set to 32 by _initatexit_app_domain. That matches the 256-byte block allocated there at 8
   /// bytes per function pointer in a 64-bit process.
   /// </summary>
   [FixedAddressValueType()]
   internal static ulong __exit_list_size_app_domain;

   /// <summary>
   /// Holds the EncodePointer form of the AllocHGlobal block address, so it has to go through
   /// DecodePointer before it can be dereferenced.
   /// </summary>
   [FixedAddressValueType()]
   internal unsafe static delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// Every import from the image library passes text as raw char pointers. The marshaler
    /// therefore copies and converts nothing, and CharSet.Ansi has no effect on these arguments.
    /// The caller must allocate or pin each buffer, keep it alive for the whole call, and read the
    /// int result itself, because no exception is raised for a failing code.
    /// </summary>
    [DllImport("ImgWebSvc.dlx", EntryPoint="dbRemoveFileEntry", CharSet=CharSet.Ansi)]
   public unsafe static extern int dbRemoveFileEntry(char* pszReferenceEntryGUID, char* pszFileEntryGUID, char* pszFileName);

    [DllImport("ImgWebSvc.dlx", EntryPoint="dbRegisterFileEntry", CharSet=CharSet.Ansi)]
   public unsafe static extern int dbRegisterFileEntry(char* pszReferenceEntryGUID, char* pszFileEntryGUID, char* pszFileName, char* pwszXMLRegInfo, char* pszDatabaseGUID);

    /// <summary>
    /// pszEntryGUID is a char** out slot that the native side writes a pointer into. Compared with
    /// dbCreateEntry, this variant takes one more identifier as its last argument.
    /// </summary>
    [DllImport("ImgWebSvc.dlx", EntryPoint="dbCreateEntryForVolume", CharSet=CharSet.Ansi)]
   public unsafe static extern int dbCreateEntryForVolume(char* pszEntryName, char** pszEntryGUID, char* szEntryType, char* pszDatabaseGUID, char* pszVolumeGUID);

    [DllImport("ImgWebSvc.dlx", EntryPoint="dbCreateEntry", CharSet=CharSet.Ansi)]
   public unsafe static extern int dbCreateEntry(char* pszEntryName, char** pszEntryGUID, char* pszEntryType, char* pszDatabaseGUID);

    [DllImport("ImgWebSvc.dlx", EntryPoint="dbRemoveImageEntry", CharSet=CharSet.Ansi)]
   public unsafe static extern int dbRemoveImageEntry(char* pszEntryGUID, char* pszDatabaseGUID);

    [DllImport("ImgWebSvc.dlx", EntryPoint="utlIsImageTypeRegistered", CharSet=CharSet.Ansi)]
   public unsafe static extern int utlIsImageTypeRegistered(char* pszFileName);

    [DllImport("ImgWebSvc.dlx", EntryPoint="dbRegisterImageEntry", CharSet=CharSet.Ansi)]
   public unsafe static extern int dbRegisterImageEntry(char* pszEntryGUID, char* pwszXMLRegInfo, char* pszDatabaseGUID);

    [DllImport("ImgWebSvc.dlx", EntryPoint="dbRemoveAllEntries", CharSet=CharSet.Ansi)]
   public unsafe static extern int dbRemoveAllEntries(char* pszDatabaseGUID);

    [DllImport("ImgWebSvc.dlx", EntryPoint="dbUnRegisterDatabase", CharSet=CharSet.Ansi)]
   public unsafe static extern int dbUnRegisterDatabase(char* pszDatabaseGUID);

    [DllImport("ImgWebSvc.dlx", EntryPoint="dbIsDatabaseRegistered", CharSet=CharSet.Ansi)]
   public unsafe static extern int dbIsDatabaseRegistered(char* pszDatabaseGUID);

    [DllImport("ImgWebSvc.dlx", EntryPoint="dbRegisterDatabase", CharSet=CharSet.Ansi)]
   public unsafe static extern int dbRegisterDatabase(char* pszDatabaseGUID);

    /// <summary>
    /// std.bd, std.be, std.bf and std.bc arguments point at native container objects. The matching
    /// Destroy overloads further down release each of these types.
    /// </summary>
    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetBackgroundComponents", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetBackgroundComponents(char* pszImageGUID, std.bd* vBackground, char* pszDatabaseGUID, int nStackID, int nSampleID);

    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetBackground", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetBackground(char* pszImageGUID, std.be* vBackground, char* pszDatabaseGUID, int nStackID, int nSampleID);

    /// <summary>
    /// X and Y each come back as an offset, a scale and a unit, through separate pointers in
    /// X-then-Y order. Passing two pointers in swapped positions would swap the axes with no error,
    /// because the types match.
    /// </summary>
    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetCanvasCalibration", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetCanvasCalibration(char* pszImageGUID, char* pszDatabaseGUID, double* pOffsetX, double* pScaleX, char** szUnitX, double* pOffsetY, double* pScaleY, char** szUnitY);

    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetCanvasSize", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetCanvasSize(char* pszImageGUID, char* pszDatabaseGUID, int* pWidth, int* pHeight);

    /// <summary>
    /// nVersion is written through a uint pointer. bufferProvider is the same std.bc type that the
    /// thumbnail, macro image and tile imports take.
    /// </summary>
    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetBlob", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetBlob(char* pszImageGUID, char* pszDatabaseGUID, int nStackID, int nBlobID, uint* nVersion, std.bc* bufferProvider);

    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetThumbnail", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetThumbnail(char* pszImageGUID, char* pszDatabaseGUID, int nStackID, std.bc* bufferProvider);

    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetMacroImage", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetMacroImage(char* pszImageGUID, char* pszDatabaseGUID, std.bc* bufferProvider);

    /// <summary>
    /// Same argument list as imgGetTile with one extra int, nCompressionFormat, placed before
    /// bufferProvider. nOrder and nCompressionFormat are both plain ints, so mixing them up
    /// compiles without complaint.
    /// </summary>
    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetTileWithCompressionFormat", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetTileWithCompressionFormat(char* pszImageGUID, char* pszDatabaseGUID, int nStackID, int nSampleID, std.bf* index, int nOrder, int nCompressionFormat, std.bc* bufferProvider);

    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetTile", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetTile(char* pszImageGUID, char* pszDatabaseGUID, int nStackID, int nSampleID, std.bf* index, int nOrder, std.bc* bufferProvider);

    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetTileOrigin", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetTileOrigin(char* pszImageGUID, char* pszDatabaseGUID, int nStackID, int nSampleID, std.bf* vOrigin);

    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetTileSize", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetTileSize(char* pszImageGUID, char* pszDatabaseGUID, int nStackID, int nSampleID, int* size);

    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetCompressionFormat", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetCompressionFormat(char* pszImageGUID, char* pszDatabaseGUID, int nStackID, int nSampleID, int* pCompressionFormat);

    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetPixelInfo", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetPixelInfo(char* pszImageGUID, char* pszDatabaseGUID, int nStackID, int nSampleID, std.bf* vPixelInfo);

    /// <summary>
    /// The value comes back as the int result itself, with no out pointer. imgGetDimensionCount
    /// below works the same way, unlike imgGetDimensionMeanings, which fills a std.bf.
    /// </summary>
    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetMaxOrder", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetMaxOrder(char* pszImageGUID, char* pszDatabaseGUID, int nStackID, int nSampleID);

    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetVisibleBoundary", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetVisibleBoundary(char* pszImageGUID, char* pszDatabaseGUID, int nStackID, int nSampleID, std.bf* vBoundary);

    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetBoundary", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetBoundary(char* pszImageGUID, char* pszDatabaseGUID, int nStackID, int nSampleID, std.bf* vBoundary);

    /// <summary>
    /// nMeaning picks the dimension. Offset and scale are written through double pointers and the
    /// unit through a char** slot.
    /// </summary>
    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetDimensionCalibration", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetDimensionCalibration(char* pszImageGUID, char* pszDatabaseGUID, int nStackID, int nSampleID, int nMeaning, double* pOffset, double* pScale, char** szUnit);

    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetDimensionValue", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetDimensionValue(char* pszImageGUID, char* pszDatabaseGUID, int nStackID, int nSampleID, int nMeaning, std.bf* frameIndex, double* pValue, char** szUnit);

    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetDimensionMeanings", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetDimensionMeanings(char* pszImageGUID, char* pszDatabaseGUID, int nStackID, int nSampleID, std.bf* meanings);

    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetDimensionCount", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetDimensionCount(char* pszImageGUID, char* pszDatabaseGUID, int nStackID, int nSampleID);

    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetChannelIDs", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetChannelIDs(char* pszImageGUID, char* pszDatabaseID, int nStackID, int sampleId, int* pChannelID, int* pChannelCount);

    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetSampleIDs", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetSampleIDs(char* pszImageGUID, char* pszDatabaseID, int nStackID, std.bf* sampleIds);

    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetStackIDs", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetStackIDs(char* pszImageGUID, char* pszDatabaseID, std.bf* stackIds);

    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetChannelName", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetChannelName(char* pszImageGUID, char* pszDatabaseGUID, int nStackID, int nChannelID, char** szName);

    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetChannelColor", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetChannelColor(char* pszImageGUID, char* pszDatabaseGUID, int nStackID, int nChannelID, byte* pRed, byte* pGreen, byte* pBlue);

    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetChannelLimits", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetChannelLimits(char* pszImageGUID, char* pszDatabaseGUID, int nStackID, int nChannelID, double* pLimitLow, double* pLimitHigh);

    /// <summary>
    /// With no MarshalAs, a bool return from a platform call is marshaled as a 4-byte Win32 BOOL,
    /// where any non-zero value is true. imgGetStackVisibility follows the same rule.
    /// </summary>
    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetChannelVisibility", CharSet=CharSet.Ansi)]
   public unsafe static extern bool imgGetChannelVisibility(char* pszImageGUID, char* pszDatabaseGUID, int nStackID, int nChannelID);

    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetStackType", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetStackType(char* pszImageID, char* pszDatabaseID, int nStackID, int* nStackType);

    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetStackName", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetStackName(char* pszImageID, char* pszDatabaseID, int nStackID, char** szName);

    /// <summary>
    /// The mode is the int result itself, whereas imgGetStackType writes its value through an int
    /// pointer.
    /// </summary>
    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetStackBlendMode", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetStackBlendMode(char* pszImageID, char* pszDatabaseID, int nStackID);

    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetStackVisibility", CharSet=CharSet.Ansi)]
   public unsafe static extern bool imgGetStackVisibility(char* pszImageID, char* pszDatabaseID, int nStackID);

    /// <summary>
    /// The seven char** slots each receive a pointer written by the native side, in the order
    /// listed.
    /// </summary>
    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetSlideProperties", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetSlideProperties(char* pszImageGUID, char* pszDatabaseGUID, char** szSpecimen, char** szSpecies, char** szTissue, char** szPreparation, char** szStaining, char** szSlideInfo, char** szSlideName);

    /// <summary>
    /// Five char** slots receive text pointers. pTime is written as a 64-bit value and pBuildNumber
    /// as an int.
    /// </summary>
    [DllImport("ImgWebSvc.dlx", EntryPoint="imgGetDocumentProperties", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgGetDocumentProperties(char* pszImageGUID, char* pszDatabaseGUID, char** szName, char** szAuthor, char** szCompany, long* pTime, char** szProductName, char** szProductVersion, int* pBuildNumber);

    [DllImport("ImgWebSvc.dlx", EntryPoint="imgIsValid", CharSet=CharSet.Ansi)]
   public unsafe static extern int imgIsValid(char* pszImageGUID, char* pszDatabaseGUID);

    /// <summary>
    /// Reverses EncodePointer within the same process. The ReliabilityContract lets it be called
    /// inside constrained execution regions, and SuppressUnmanagedCodeSecurity skips the per-call
    /// stack walk for the unmanaged code permission.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint="DecodePointer")]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SecurityCritical()]
   public unsafe static extern void* DecodePointer(void* _Ptr);

    /// <summary>
    /// Both exit-list initializers store their list address through this, so the value kept in the
    /// static fields is not the plain address.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint="EncodePointer")]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    [System.Security.SecurityCritical()]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
   public unsafe static extern void* EncodePointer(void* _Ptr);

    /// <summary>
    /// Imports from the library named by Library use Cdecl with SetLastError. After each call the
    /// runtime saves the thread's last Win32 error, which Marshal.GetLastWin32Error can read.
    /// </summary>
    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern void* memmove(void* p0, void* p1, ulong p2);

    /// <summary>
    /// Takes an sbyte pointer, so the message must already be encoded as bytes in native memory.
    /// </summary>
    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern void RaiseError(sbyte* p0);


    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern void __CxxUnregisterExceptionObject(void* p0, int p1);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern int __CxxQueryExceptionSize();

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern int __CxxDetectRethrow(void* p0);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern int __CxxRegisterExceptionObject(void* p0, void* p1);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    /// <summary>
    /// Declared Unmanaged and PreserveSig with no DllImport, so the body is unmanaged code rather
    /// than an export loaded from a DLL. AllocateChars and AllocateInts call it for byte counts
    /// from 1 to 4095.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern void* @new(ulong p0);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern void _invalid_parameter_noinfo_noreturn();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern void* AllocateArray(ulong p0);

    /// <summary>
    /// Destroy(msclr.interop.details.y*) passes this the pointer stored at the start of that
    /// object.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern void Free(void* p0);

    /// <summary>
    /// Parameters follow the Windows API of the same name: code page, flags, UTF-16 source and its
    /// length, destination buffer and its size, default character, and a pointer that reports
    /// whether the default was used.
    /// </summary>
    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern void Free(void* p0, ulong p1);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern void __std_exception_destroy(__std_exception_data* p0);

    /// <summary>
    /// Sized delete, where the second argument is the block's byte count. Destroy(std.bj*) passes
    /// 16.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern void delete(void* p0, ulong p1);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern sbyte* __std_type_info_name(__std_type_info_data* p0, __type_info_node* p1);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern uint RemoteFileDeleteAll(char* p0, char* p1);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern uint RemoteFileDelete(char* p0, char* p1, char* p2);

    /// <summary>
    /// A SAFEARRAY pointer is written into the out slot. Its contents are read with the
    /// SafeArrayGetLBound, SafeArrayGetUBound and SafeArrayGetElement imports below.
    /// </summary>
    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern int RemoteFileGetFileList(char* p0, char* p1, tagSAFEARRAY** p2);

    /// <summary>
    /// The data goes in as a SAFEARRAY pointer plus a 64-bit value. The result is an unsigned code,
    /// unlike the int codes the image imports return.
    /// </summary>
    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern uint RemoteFileWrite(char* p0, char* p1, char* p2, tagSAFEARRAY* p3, long p4);

    /// <summary>
    /// The index is passed as a pointer to an int array with one entry per dimension. The element
    /// is copied in from the address given as the third argument.
    /// </summary>
    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern int SafeArrayPutElement(tagSAFEARRAY* p0, int* p1, void* p2);

    /// <summary>
    /// The arguments are the VARTYPE, the lower bound and the element count. For example, VT_UI1
    /// with bound 0 and count 10 gives a ten-byte vector indexed 0 to 9.
    /// </summary>
    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern tagSAFEARRAY* SafeArrayCreateVector(ushort p0, int p1, uint p2);

    /// <summary>
    /// Same out-array pattern as RemoteFileRead, but with one text argument fewer before the
    /// SAFEARRAY slot.
    /// </summary>
    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern uint RemoteFileReadAsZip(char* p0, char* p1, tagSAFEARRAY** p2, long p3, uint p4);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern int SafeArrayDestroy(tagSAFEARRAY* p0);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern uint RemoteFileRead(char* p0, char* p1, char* p2, tagSAFEARRAY** p3, long p4, uint p5);

    /// <summary>
    /// Each SafeArrayLock must be matched by exactly one SafeArrayUnlock. While the lock count
    /// stays raised, SafeArrayDestroy refuses to free the array.
    /// </summary>
    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern int SafeArrayUnlock(tagSAFEARRAY* p0);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern int SafeArrayGetElement(tagSAFEARRAY* p0, int* p1, void* p2);

    /// <summary>
    /// Dimensions are numbered from 1. For a 10-element vector with lower bound 0, LBound gives 0
    /// and UBound gives 9, so the element count is UBound minus LBound plus 1.
    /// </summary>
    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern int SafeArrayGetUBound(tagSAFEARRAY* p0, uint p1, int* p2);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern int SafeArrayGetLBound(tagSAFEARRAY* p0, uint p1, int* p2);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern int SafeArrayLock(tagSAFEARRAY* p0);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern uint RemoteFileGetSizeAsZip(char* p0, char* p1, long* p2);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern uint RemoteFileGetSize(char* p0, char* p1, char* p2, long* p3);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern uint RemoteFileCloseAsZip(char* p0, char* p1);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern uint RemoteFileClose(char* p0, char* p1, char* p2);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern uint RemoteFileOpenAsZip(char* p0, char* p1);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern uint RemoteFileOpen(char* p0, char* p1, char* p2, uint p3);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern void* __RTDynamicCast(void* p0, int p1, void* p2, void* p3, int p4);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern utl.SingleCont* GetSingletonContainer();

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern void DestroyLock(utl.CLock* p0);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern utl.CSection* GetSection();

    /// <summary>
    /// The bool is marshaled as one byte (U1) to match a native C++ bool, not as the 4-byte default
    /// used by the two visibility imports.
    /// </summary>
    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern utl.CLock* ConstructLock(utl.CLock* p0, utl.CSection* p1, [MarshalAs(UnmanagedType.U1 )] bool p2);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern void LogMessage(log4xv.Logger* p0, std.x* p1);

    /// <summary>
    /// The returned char pointer is handed back as is; nothing here copies it into a managed string
    /// or frees it.
    /// </summary>
    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern char* ssnGetDataDir(int p0);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern void** __current_exception_context();

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern void terminate();

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern void** __current_exception();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern void* _getFiberPtrId();

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern void _cexit();

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern void Sleep(uint p0);

    [DllImport(Library, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern void abort();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern void __security_init_cookie();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern void _Init_thread_wait(uint p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern void _Init_thread_notify();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern void _Init_thread_unlock();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
   internal unsafe static extern void _Init_thread_lock();

   /// <summary>
   /// Destroy overloads are chosen by the static pointer type at the call site. Casting e to the
   /// wrong type therefore runs another type's release routine. This one hands e unchanged to jq.
   /// </summary>
   internal unsafe static void Destroy(xv.w* e)
   {
      {
         jq(e);return;
      }
   }
   internal unsafe static void Destroy(xv.u* e)
   {
      {
         js(e); return;
      }
   }
   /// <summary>
   /// Reads the pointer-sized value at the start of e and passes it to Free. e itself is not
   /// released and the stored pointer is left as it was, so call this once per object.
   /// </summary>
   internal unsafe static void Destroy(msclr.interop.details.y* e)
   {
      {
         Free(*(void**) e); return;
      }
   }
   /// <summary>
   /// Ignores e and returns 9223372036854775806, which is one less than long.MaxValue.
   /// </summary>
   internal unsafe static ulong MaxSize(std.x* e)
   {
      {
         return 9223372036854775806uL;
      }
   }
   internal unsafe static char* AllocateChars(std.ae* e, ulong _Count)
   {
      {
         // Counts above long.MaxValue would overflow the doubling below, because 2 × 2^63 does not
         // fit in a ulong. Such counts reach kp first.
         if (_Count > 9223372036854775807uL)
         {
            kp();
         }
         // Example: _Count 10 gives 20 bytes and uses @new; _Count 3000 gives 6000 bytes and uses
         // kj.
         ulong v2 = _Count * 2uL;
         void* v0;
         if (v2 >= 4096uL)
         {
            v0 = kj(v2);
         }
         else
         {
            if (v2 != 0uL)
            {
               v0 = @new(v2);
            }
            else
            {
               // A zero-length request allocates nothing, so callers must accept null for an empty
               // buffer.
               v0 = null;
            }
         }
         return (char*) v0;
      }
   }
   /// <summary>
   /// This overload and the three that follow return at once without touching e. Anything e points
   /// to has to be released some other way.
   /// </summary>
   internal unsafe static void Destroy(std.af._Bxty* e)
   {
      {
         return;
      }
   }
   internal unsafe static void Destroy(std.ag* e)
   {
      {
         return;
      }
   }
   internal unsafe static void Destroy(std.aw._Bxty* e)
   {
      {
         return;
      }
   }
   internal unsafe static void Destroy(std.av* e)
   {
      {
         return;
      }
   }
   /// <summary>
   /// Ignores e and returns long.MaxValue, one more than the std.x overload above.
   /// </summary>
   internal unsafe static ulong MaxSize(std.au* e)
   {
      {
         return 9223372036854775807uL;
      }
   }
   /// <summary>
   /// Hands e unchanged to lx.
   /// </summary>
   internal unsafe static void Destroy(xv.az* e)
   {
      {
         lx(e);return;
      }
   }
   /// <summary>
   /// Finds the ByteArray registered under key in BufferMap and asks it for byteCount bytes, all
   /// while holding BufferMap._thisLock.
   /// </summary>
   internal unsafe static byte* CreateBuffer(galsafen.db.fr.ba* e, int key, ulong byteCount)
   {
      {
         // The using statement disposes v1 on every way out, including both returns below, so the
         // lookup and Create happen inside a single hold of _thisLock.
         using (galsafen.db.fr.Lock v1 = new galsafen.db.fr.Lock(galsafen.db.fr.BufferMap._thisLock))
         {
            galsafen.db.fr.ByteArray v2 = galsafen.db.fr.BufferMap.Get(key);
            // An unknown key returns null without allocating anything, so callers must check the
            // result.
            if (v2 == null)
            {
               return null;
            }
            // Create runs before v1 is disposed, so other code that takes _thisLock cannot change
            // this entry between the lookup and the allocation.
            byte* v3 = v2.Create(byteCount);
            {
               return v3;
            }
         }
      }
   }
   /// <summary>
   /// The std.bb and std.bc overloads reinterpret e as std.bg and make the same of call as
   /// Destroy(std.bg*). Those types must therefore share a layout as far as of reads it.
   /// </summary>
   internal unsafe static void Destroy(std.bb* e)
   {
      {
         of((std.bg*) e);return;
      }
   }
   internal unsafe static void Destroy(std.bc* e)
   {
      {
         of((std.bg*) e);return;
      }
   }
   /// <summary>
   /// Hands e unchanged to oc.
   /// </summary>
   internal unsafe static void Destroy(std.bd* e)
   {
      {
         oc(e);return;
      }
   }
   /// <summary>
   /// Hands e unchanged to od.
   /// </summary>
   internal unsafe static void Destroy(std.be* e)
   {
      {
         od(e);return;
      }
   }
   /// <summary>
   /// Hands e unchanged to oe.
   /// </summary>
   internal unsafe static void Destroy(std.bf* e)
   {
      {
         oe(e); return;
      }
   }
   internal unsafe static void Destroy(std.bg* e)
   {
      {
         of(e); return;
      }
   }
   /// <summary>
   /// An int needs no per-element cleanup, so the range from _First to _Last is left as it is.
   /// </summary>
   internal unsafe static void DestroyRange(std.bf* e, int* _First, int* _Last)
   {
      {
         return;
      }
   }
   /// <summary>
   /// Same scheme as AllocateChars but at four bytes per int. The limit 4611686018427387903 is 2^62
   /// − 1, the largest count whose byte size still fits in a ulong.
   /// </summary>
   internal unsafe static int* AllocateInts(std.bh* e, ulong _Count)
   {
      {
         if (_Count > 4611686018427387903UL)
         {
            kp();
         }
         // Example: _Count 1000 gives 4000 bytes through @new, while _Count 1024 gives exactly
         // 4096 bytes and goes to kj.
         ulong v2 = _Count * 4uL;
         void* v0;
         if (v2 >= 4096uL)
         {
            v0 = kj(v2);
         }
         else
         {
            if (v2 != 0uL)
            {
               v0 = @new(v2);
            }
            else
            {
               v0 = null;
            }
         }
         return (int*) v0;
      }
   }
   /// <summary>
   /// Frees only when _Dealloc is true, and always tells delete the block is 16 bytes, so e must
   /// have been allocated at that size. With false the call does nothing.
   /// </summary>
   internal unsafe static void Destroy(std.bj* e, [MarshalAs(UnmanagedType.U1 )] bool _Dealloc)
   {
      {
         if (_Dealloc)
         {
            delete((void*) e, 16uL);
         }
         return;
      }
   }
   /// <summary>
   /// Returns CRebuildDatabase's result unchanged. This wrapper and the two below add no checks or
   /// locking.
   /// </summary>
   internal static int StartRebuild()
   {
      return global::db.data.sfr.CRebuildDatabase.StartRebuild();
   }
   internal static int StopRebuild()
   {
      return global::db.data.sfr.CRebuildDatabase.StopRebuild();
   }
   /// <summary>
   /// The four counters are passed by ref, so any values CRebuildDatabase writes land in the
   /// caller's variables.
   /// </summary>
   internal static int GetRebuildProgress(ref int entryProgress, ref int totalEntries, ref int volumeProgress, ref int totalVolumes)
   {
      return global::db.data.sfr.CRebuildDatabase.GetRebuildProgress(ref entryProgress, ref totalEntries, ref volumeProgress, ref totalVolumes);
   }
   /// <summary>
   /// hf is created by qc on first use. Configure, Reconfigure, IsConfigured and ConfigureFromFile
   /// each repeat this check, so any of them can be the first call.
   /// </summary>
   internal unsafe static void Configure([MarshalAs(UnmanagedType.U1 )] bool throwException)
   {
      {
         if (hf == null)
         {
            hf = qc();
         }
         // throwException is passed to pu unchanged.
         pu(hf, throwException);return;
      }
   }
   internal unsafe static void Reconfigure([MarshalAs(UnmanagedType.U1 )] bool throwException)
   {
      {
         if (hf == null)
         {
            hf = qc();
         }
         // throwException is passed to pv unchanged.
         pv(hf, throwException);return;
      }
   }
   [return: MarshalAs(UnmanagedType.U1 )]
   internal unsafe static bool IsConfigured()
   {
      {
         if (hf == null)
         {
            hf = qc();
         }
         // Reads the first byte at hf; any non-zero byte counts as configured.
         return *((byte*) hf) != 0;
      }
   }
   internal unsafe static void ConfigureFromFile(std.x* customConfigFileName)
   {
      {
         if (hf == null)
         {
            hf = qc();
         }
         // customConfigFileName is a native std.x pointer passed to pt as is, and the caller keeps
         // ownership of it.
         pt(hf, customConfigFileName);return;
      }
   }
   /// <summary>
   /// Always throws, carrying both the original failure and the one raised during cleanup, so
   /// control never returns to the caller.
   /// </summary>
   internal static void ThrowNestedModuleLoadException(System.Exception innerException, System.Exception nestedException)
   {
      {
         throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
      }
   }
   /// <summary>
   /// Always throws. The two overloads differ only in whether an inner exception is attached.
   /// </summary>
   internal static void ThrowModuleLoadException(string errorMessage)
   {
      {
         throw new CrtImplementationDetails.ModuleLoadException(errorMessage);
      }
   }
   internal static void ThrowModuleLoadException(string errorMessage, System.Exception innerException)
   {
      {
         throw new CrtImplementationDetails.ModuleLoadException(errorMessage, innerException);
      }
   }
   /// <summary>
   /// Adds handler to the ModuleUninitializer's list. RegisterUnloadEvents uses this to hook
   /// OnDomainUnload.
   /// </summary>
   internal static void RegisterModuleUninitializer(System.EventHandler handler)
   {
      {
         CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);return;
      }
   }
   /// <summary>
   /// Reason values 0 and 1 give false. Every other value gives true, including values the switch
   /// does not list.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1 )]
   internal static bool __scrt_is_safe_for_managed_code()
   {
      {
         uint v0 = __scrt_native_dllmain_reason;
         switch (v0)
         {
         case 0:
         case 1:
            return false;
         }
         return true;
      }
   }
   /// <summary>
   /// Boxes int.MaxValue and passes it to GC.KeepAlive, which keeps the box reachable up to that
   /// point. It then returns 0, whatever cookie holds.
   /// </summary>
   [SecuritySafeCritical()]
   internal unsafe static int EmptyCallback(void* cookie)
   {
      object v0 = int.MaxValue;
      {
         System.GC.KeepAlive(v0);
         return 0;
      }
   }

   /// <summary>
   /// &amp;&amp; binds tighter than ||, so the result is true when qr() holds and ic is false, or
   /// when qs() holds, ij is false and the native startup state is uninitialized. When the first
   /// half is true, qs() is never called.
   /// </summary>
   [SecuritySafeCritical()]
   [return: MarshalAs(UnmanagedType.U1 )]
   internal static bool CanInitializeNative()
   {
      {
         int v0;
         if (qr() && !ic || qs() && !ij && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized)
         {
            v0 = 1;
         }
         else
         {
            v0 = 0;
         }
         return v0 != 0;
      }
   }

   /// <summary>
   /// Returns ia as is; nothing in this class sets it.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1 )]
   internal static bool IsAppDomainInitialized()
   {
      return ia;
   }
   /// <summary>
   /// Each Reset method writes one field back to its starting value (0, false or
   /// Progress.NotStarted) and does nothing else, so the caller decides the order in which state is
   /// cleared.
   /// </summary>
   internal static void ResetEntered()
   {
      entered = 0;
   }
   internal static void ResetUninitializeStarted()
   {
      uninitializeStarted = 0;
   }
   internal static void ResetIsDefaultDomain()
   {
      isDefaultDomain = false;
   }
   internal static void ResetPerProcessProgress()
   {
      perProcessProgress = CrtImplementationDetails.Progress.NotStarted;
   }
   internal static void ResetNativeProgress()
   {
      nativeProgress = CrtImplementationDetails.Progress.NotStarted;
   }
   internal static void ResetVtablesProgress()
   {
      vtablesProgress = CrtImplementationDetails.Progress.NotStarted;
   }
   internal static void ResetPerAppDomainProgress()
   {
      perAppDomainProgress = CrtImplementationDetails.Progress.NotStarted;
   }
   /// <summary>
   /// Stores the failure text before calling qv. Any failure afterwards that is reported through
   /// GetHandleMessage on e then carries this message.
   /// </summary>
   [SecuritySafeCritical()]
   internal unsafe static void InitializeDefaultDomain(CrtImplementationDetails.LanguageSupport* e)
   {
      {
         SetHandleMessage((bw*) e, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
         qv();
         return;
      }
   }
   /// <summary>
   /// Sets the failure text first, then registers OnDomainUnload with the module uninitializer so
   /// that unloading runs the exit callbacks.
   /// </summary>
   [DebuggerStepThrough()]
   [SecurityCritical()]
   internal unsafe static void RegisterUnloadEvents(CrtImplementationDetails.LanguageSupport* e)
   {
      {
         SetHandleMessage((bw*) e, "The C++ module failed to load during registration for the unload events.\n");
         RegisterModuleUninitializer(new System.EventHandler(OnDomainUnload));
         return;
      }
   }
   /// <summary>
   /// Cleanup and OnDomainUnload both call this after decrementing id and before the possible rm
   /// call.
   /// </summary>
   [SecurityCritical()]
   internal static void RunAppExitCallbacks()
   {
      _app_exit_callback();
   }
   /// <summary>
   /// Runs _exit_callback, then clears ic. Only when ig is set does it call _cexit, reset the
   /// native startup state to uninitialized and clear ig. ij is cleared on every path, and the
   /// result is always 0.
   /// </summary>
   [SecurityCritical()]
   internal unsafe static int NativeExitCallback(void* cookie)
   {
      {
         _exit_callback();
         ic = false;
         if (ig)
         {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
            ig = false;
         }
         ij = false;
         return 0;
      }
   }
   /// <summary>
   /// Does nothing unless entered is non-zero. Interlocked.Exchange then lets only the first caller
   /// through, even if unload events arrive on several threads.
   /// </summary>
   [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
   [PrePrepareMethod()]
   [SecurityCritical()]
   internal static void OnDomainUnload(object A_0, System.EventArgs A_1)
   {
      {
         if (entered != 0)
         {
            if (System.Threading.Interlocked.Exchange(ref uninitializeStarted, 1) == 0)
            {
               // The decrement result is captured before the callbacks run, so rm is called only
               // by the caller that brought id to 0. Example: id 2 becomes 1 and rm is skipped; id
               // 1 becomes 0 and rm runs after the callbacks.
               bool v0 = System.Threading.Interlocked.Decrement(ref id) == 0;
               RunAppExitCallbacks();
               if (v0)
               {
                  rm();
               }
            }
         }
         return;
      }
   }
   /// <summary>
   /// Undoes the increment made by Initialize, using the same steps as OnDomainUnload. Any
   /// exception those steps raise is rethrown as a nested module load exception alongside
   /// innerException, the failure that started cleanup.
   /// </summary>
   [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
   [DebuggerStepThrough()]
   [SecurityCritical()]
   internal unsafe static void Cleanup(CrtImplementationDetails.LanguageSupport* e, System.Exception innerException)
   {
      {
         try
         {
            bool v0 = System.Threading.Interlocked.Decrement(ref id) == 0;
            RunAppExitCallbacks();
            if (v0)
            {
               rm();
            }
            return;
         }
         catch (System.Exception v1)
         {
            object v2 = v1;
            ThrowNestedModuleLoadException(innerException, (System.Exception) v2);
            {
               return;
            }
         }
         catch
         {
            ThrowNestedModuleLoadException(innerException, (System.Exception) null);
         }
         return;
      }
   }
   /// <summary>
   /// Must run before any handle-message helper is used on e, because those helpers read the handle
   /// that AllocateHandle stores in e's first 8 bytes.
   /// </summary>
   [SecurityCritical()]
   internal unsafe static CrtImplementationDetails.LanguageSupport* ConstructLanguageSupport(CrtImplementationDetails.LanguageSupport* e)
   {
      {
         AllocateHandle((bw*) e);
         return e;
      }
   }
   /// <summary>
   /// Frees that handle and zeroes the slot. After this, e must not be passed to GetHandleMessage
   /// or SetHandleMessage again.
   /// </summary>
   [SecurityCritical()]
   internal unsafe static void DestructLanguageSupport(CrtImplementationDetails.LanguageSupport* e)
   {
      {
         FreeHandle((bw*) e); 
      }
   }
   [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
   [SecurityCritical()]
   [DebuggerStepThrough()]
   internal unsafe static void Initialize(CrtImplementationDetails.LanguageSupport* e)
   {
      {
         // v0 records whether id was incremented, so the handlers call Cleanup only to undo an
         // increment that actually happened.
         bool v0 = false;
         System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
         try
         {
            SetHandleMessage((bw*) e, "The C++ module failed to load.\n");
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            // The increment sits in the finally of an empty try inside a constrained region. A
            // thread abort therefore cannot land between Interlocked.Increment and v0 = true and
            // leave them out of step.
            try
            { }
            finally
            {
               System.Threading.Interlocked.Increment(ref id); 
               v0 = true;
            }
            // rj runs only after id has been counted. If rj throws, the handlers below take id
            // back down through Cleanup.
            rj(e);
         }
         catch (System.Exception v1)
         {
            object v2 = v1;
            if (v0)
            {
               Cleanup(e, (System.Exception) v2);
            }
            // The reported message is whatever text e's handle holds at the moment of failure,
            // starting with the generic one set above.
            ThrowModuleLoadException(GetHandleMessage((bw*) e), (System.Exception) v2);
         }
         catch
         {
            if (v0)
            {
               Cleanup(e, (System.Exception) null);
            }
            ThrowModuleLoadException(GetHandleMessage((bw*) e), (System.Exception) null);
         }
         return;
      }
   }
   /// <summary>
   /// Reads e's first 8 bytes as a GCHandle value and returns its target cast to string. After
   /// FreeHandle the value is 0, and the conversion from IntPtr throws InvalidOperationException.
   /// </summary>
   [SecuritySafeCritical()]
   internal unsafe static string GetHandleMessage(bw* e)
   {
      {
         IntPtr v2 = new IntPtr(*(long*) e);
         GCHandle v0 = (GCHandle) v2;
         return (string) v0.Target;
      }
   }
   /// <summary>
   /// GCHandle is a struct, but setting Target on the copy v0 updates the shared handle-table
   /// entry, so later GetHandleMessage calls see the new string. Returns e unchanged.
   /// </summary>
   [SecurityCritical()]
   [DebuggerStepThrough()]
   internal unsafe static bw* SetHandleMessage(bw* e, string t)
   {
      {
         IntPtr v2 = new IntPtr(*(long*) e);
         GCHandle v0 = (GCHandle) v2;
         v0.Target = t;
         return e;
      }
   }
   /// <summary>
   /// Zeroing the slot after Free marks e as having no handle, so the stale value cannot be turned
   /// back into a GCHandle.
   /// </summary>
   [DebuggerStepThrough()]
   [SecurityCritical()]
   internal unsafe static void FreeHandle(bw* e)
   {
      {
         IntPtr v2 = new IntPtr(*(long*) e);
         GCHandle v0 = (GCHandle) v2;
         v0.Free();
         *((long*) e) = 0;
         return;
      }
   }
   /// <summary>
   /// Allocates a normal GCHandle with no target and stores its raw value in e's first 8 bytes. The
   /// other handle helpers read that value back as a long.
   /// </summary>
   [SecuritySafeCritical()]
   [DebuggerStepThrough()]
   internal unsafe static bw* AllocateHandle(bw* e)
   {
      {
         IntPtr v2 = (IntPtr) GCHandle.Alloc(null);
         *((long*) e) = (long) v2.ToPointer();
         return e;
      }
   }
   /// <summary>
   /// Returns the GCHandle rebuilt from lockHandle, boxed as a ValueType, or null when lockHandle
   /// is null.
   /// </summary>
   [SecurityCritical()]
   [DebuggerStepThrough()]
   internal unsafe static System.ValueType GetLockHandle()
   {
      {
         if (lockHandle != null)
         {
            IntPtr v1 = new IntPtr(lockHandle);
            return (System.ValueType) GCHandle.FromIntPtr((IntPtr) v1);
         }
         return null;
      }
   }
   /// <summary>
   /// Clears lockHandle, then passes value to AllocLockHandle.
   /// </summary>
   [DebuggerStepThrough()]
   [SecurityCritical()]
   internal unsafe static void SetLockObject(object value)
   {
      {
         lockHandle = null;
         AllocLockHandle(value); 
      }
   }
   /// <summary>
   /// True only when GetLockHandleTarget returns a non-null object.
   /// </summary>
   [DebuggerStepThrough()]
   [SecurityCritical()]
   [return: MarshalAs(UnmanagedType.U1 )]
   internal static bool IsLockInitialized()
   {
      {
         int v0;
         if (GetLockHandleTarget() == null)
         {
            v0 = 0;
         }
         else
         {
            v0 = 1;
         }
         return v0 != 0;
      }
   }
   /// <summary>
   /// The first reference creates a new lock object and sets the count to 0 before the increment,
   /// so the count becomes 1; later calls only add 1. Example: three calls leave lockRefCount at 3
   /// with a single lock object.
   /// </summary>
   [SecurityCritical()]
   [DebuggerStepThrough()]
   internal static void AddLockReference()
   {
      if (IsLockInitialized() == false)
      {
         SetLockObject(new object());
         lockRefCount = 0;
      }
      lockRefCount = lockRefCount + 1;
   }
   /// <summary>
   /// Each call subtracts 1, and the call that reaches 0 runs FreeLockHandle. After three adds, it
   /// is the third remove that frees the lock.
   /// </summary>
   [DebuggerStepThrough()]
   [SecurityCritical()]
   internal static void RemoveLockReference()
   {
      lockRefCount = lockRefCount + -1;
      if (lockRefCount == 0)
      {
         FreeLockHandle();
      }
   }
   /// <summary>
   /// Monitor.Enter blocks until this thread holds the lock target. It does not check that a lock
   /// object exists, so use TryEnterLock when one might be missing.
   /// </summary>
   [SecurityCritical()]
   [DebuggerStepThrough()]
   internal static void EnterLock()
   {
      System.Threading.Monitor.Enter(GetLockHandleTarget());
   }
   /// <summary>
   /// Monitor.Exit throws SynchronizationLockException if the calling thread does not hold the
   /// monitor, so call this only after a matching EnterLock.
   /// </summary>
   [DebuggerStepThrough()]
   [SecurityCritical()]
   internal static void ExitLock()
   {
      System.Threading.Monitor.Exit(GetLockHandleTarget());
   }
   /// <summary>
   /// Returns false without waiting when no lock object exists. Otherwise it blocks in EnterLock
   /// and returns true, so false means the lock is absent, not busy.
   /// </summary>
   [DebuggerStepThrough()]
   [SecurityCritical()]
   [return: MarshalAs(UnmanagedType.U1 )]
   internal static bool TryEnterLock()
   {
      bool v0 = false;
      if (IsLockInitialized())
      {
         EnterLock();
         v0 = true;
      }
      return v0;
   }
   [DebuggerStepThrough()]
   [SecurityCritical()]
   [return: MarshalAs(UnmanagedType.U1 )]
   internal static bool TryExitLock()
   {
      bool v0 = false;
      if (IsLockInitialized())
      {
         ExitLock();
         v0 = true;
      }
      return v0;
   }
   /// <summary>
   /// Adds one reference, creating the lock object if needed, and reports whether a lock object now
   /// exists. Each call must be balanced by one ReleaseLock.
   /// </summary>
   [SecurityCritical()]
   [DebuggerStepThrough()]
   [return: MarshalAs(UnmanagedType.U1 )]
   internal static bool InitializeLock()
   {
      AddLockReference();
      return IsLockInitialized();
   }
   [SecurityCritical()]
   [DebuggerStepThrough()]
   internal static void ReleaseLock()
   {
      RemoveLockReference();
   }
   /// <summary>
   /// When InitializeLock reports a lock, allocates 256 bytes of unmanaged memory, stores the
   /// encoded address in both ix and jb, sets iy to 32 and returns 1. Otherwise it returns 0 and
   /// allocates nothing.
   /// </summary>
   [SecurityCritical()]
   [DebuggerStepThrough()]
   internal unsafe static int _initatexit_m()
   {
      bool v2 = true;
      int v0 = 0;
      if (InitializeLock() == v2)
      {
         // 256 bytes gives 32 slots of 8 bytes, one function pointer each in a 64-bit process,
         // which matches the 32 stored in iy.
         IntPtr v3 = Marshal.AllocHGlobal(256);
         ix = (delegate*<void>*) EncodePointer(v3.ToPointer());
         jb = ix;
         iy = 32uL;
         v0 = 1;
      }
      return v0;
   }
   /// <summary>
   /// Does the same setup on the app-domain list fields. Unlike _initatexit_m, it returns 1 even
   /// when InitializeLock reports no lock and nothing is allocated.
   /// </summary>
   [DebuggerStepThrough()]
   [SecurityCritical()]
   internal unsafe static int _initatexit_app_domain()
   {
      bool v2 = true;
      if (InitializeLock() == v2)
      {
         IntPtr v3 = Marshal.AllocHGlobal(256);
         __onexitbegin_app_domain = (delegate*<void>*) EncodePointer(v3.ToPointer());
         // End starts equal to begin, both holding the same encoded value.
         __onexitend_app_domain = __onexitbegin_app_domain;
         __exit_list_size_app_domain = 32uL;
      }
      return 1;
   }
   /// <summary>
   /// Handle of the module that defines CrtImplementationDetails.ThisModule; ResolveFunctionPointer
   /// resolves tokens against it.
   /// </summary>
   [DebuggerStepThrough()]
   internal static ModuleHandle GetThisModuleHandle()
   {
      return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
   }
   /// <summary>
   /// Treats the incoming pointer value as a metadata method token, not an address. Only its low 32
   /// bits are kept; ResolveMethodHandle looks the token up in that module, and GetFunctionPointer
   /// returns the method's native entry point.
   /// </summary>
   [DebuggerStepThrough()]
   [SecurityCritical()]
   internal unsafe static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
   {
      IntPtr v2;
      global::System.RuntimeMethodHandle v3;
      ModuleHandle v5 = GetThisModuleHandle();
      // A value that is not a valid method token for that module makes ResolveMethodHandle throw.
      v3=v5.ResolveMethodHandle((int)(nint)methodToken);
      v2 = v3.GetFunctionPointer();
      return (delegate*<void*>) v2.ToPointer();
   }
}
