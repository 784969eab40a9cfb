// COM interop declaration of the .NET Framework runtime host (mscoree.tlb), as a COM reference would generate it.
using System;
using System.Runtime.InteropServices;

namespace Mscoree
{
    /// <summary>
    /// Members are called by vtable position after the three IUnknown slots, so their order here
    /// must match the native interface; reordering or removing one calls the wrong native function.
    /// Because no member uses PreserveSig, a failing HRESULT surfaces as a thrown exception.
    /// </summary>
    [ComImport, Guid("CB2F6722-AB3A-11D2-9C40-00C04FA30A3E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ICorRuntimeHost
    {
        void CreateLogicalThreadState();
        void DeleteLogicalThreadState();
        void SwitchInLogicalThreadState(ref uint cookie);
        void SwitchOutLogicalThreadState(out uint cookie);
        void LocksHeldByLogicalThread(out uint count);
        void MapFile(IntPtr hFile, out IntPtr hMapAddress);
        void GetConfiguration([MarshalAs(UnmanagedType.IUnknown)] out object configuration);
        void Start();
        void Stop();
        void CreateDomain([MarshalAs(UnmanagedType.LPWStr)] string friendlyName, [MarshalAs(UnmanagedType.IUnknown)] object identityArray, [MarshalAs(UnmanagedType.IUnknown)] out object appDomain);
        void GetDefaultDomain([MarshalAs(UnmanagedType.IUnknown)] out object appDomain);
        /// <summary>
        /// The handle returned here is passed to NextDomain for each domain and released through
        /// CloseEnum.
        /// </summary>
        void EnumDomains(out IntPtr hEnum);
        void NextDomain(IntPtr hEnum, [MarshalAs(UnmanagedType.IUnknown)] out object appDomain);
        void CloseEnum(IntPtr hEnum);
    }
}
