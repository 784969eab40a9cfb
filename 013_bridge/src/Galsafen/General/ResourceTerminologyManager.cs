/*
 * Wraps a native resource terminology manager behind IResourceTerminologyManager. The managed
 * object gets its native instance from Module1.bym when constructed and releases it with
 * Module1.byo on Dispose. Native to managed goes through __Wrap (Module1.WrapResourceTerminologyManager) or __GetWrapper
 * (Module1.GetResourceTerminologyManagerWrapper), both with the NativeTerminologyRoot instance and both returning null for an empty
 * block. Managed to native goes through __Unwrap: Module1.byc fills the caller's block from this
 * wrapper, then the empty bridge__PassIntoNativeCode hook runs.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr;
using Galsafen;
using std;
namespace Galsafen.General
{
    public class ResourceTerminologyManager : IResourceTerminologyManager, System.IDisposable
    {
        /// <summary>
        /// private member;
        /// type: std::NativeBlock16_99*
        /// </summary>
        private unsafe std.NativeBlock16_99* m_spNativeInstance;

        /// <summary>
        /// public constructor Galsafen::General::ResourceTerminologyManager::ResourceTerminologyManager;
        /// </summary>
        public unsafe ResourceTerminologyManager(std.NativeBlock16_99* A_0)
        {
            this.m_spNativeInstance = Module1.bym(A_0);
            // Keeps this wrapper reachable until Module1.bym has returned and the field is set.
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// private method Galsafen::General::ResourceTerminologyManager::Finalizer;
        /// </summary>
        private void Finalizer()
        {
            this.InternalFinalizer();
        }

        /// <summary>
        /// private method Galsafen::General::ResourceTerminologyManager::InternalFinalizer;
        /// </summary>
        private unsafe void InternalFinalizer()
        {
            Module1.byo(this.m_spNativeInstance);
            // With the field cleared, a repeat Dispose passes null to Module1.byo rather than the
            // released pointer.
            this.m_spNativeInstance = (std.NativeBlock16_99*) IntPtr.Zero.ToPointer();
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// public static method Galsafen::General::ResourceTerminologyManager::typemap::__GetWrapper;
        /// </summary>
        public unsafe static IResourceTerminologyManager typemap__GetWrapper(System.IntPtr A_0)
        {
            std.NativeBlock16_99* a = (std.NativeBlock16_99*) A_0.ToPointer();
            // Only the leading eight bytes are checked; when they are zero, no managed wrapper is
            // produced.
            if (*(long*) a == 0L)
            {
                return null;
            }
            return Module1.GetResourceTerminologyManagerWrapper(bridge.NativeTerminologyRoot.Get(), 
                               a);
        }

        /// <summary>
        /// public static method Galsafen::General::ResourceTerminologyManager::typemap::__Wrap;
        /// </summary>
        public unsafe static IResourceTerminologyManager typemap__Wrap(System.IntPtr A_0)
        {
            std.NativeBlock16_99* a = (std.NativeBlock16_99*) A_0.ToPointer();
            if (*(long*) a == 0L)
            {
                return null;
            }
            // Same null rule as __GetWrapper; only the Module1 function differs, WrapResourceTerminologyManager here against
            // GetResourceTerminologyManagerWrapper there.
            return Module1.WrapResourceTerminologyManager(bridge.NativeTerminologyRoot.Get(), 
                               a);
        }

        /// <summary>
        /// public static method Galsafen::General::ResourceTerminologyManager::typemap::__Unwrap;
        /// </summary>
        public unsafe static void typemap__Unwrap(IResourceTerminologyManager A_0, 
                                                  System.IntPtr A_1)
        {
            // Any other IResourceTerminologyManager implementation makes this cast throw. A null
            // argument goes through and writes nothing into the target block.
            ResourceTerminologyManager a = (ResourceTerminologyManager) A_0;
            if (a != null)
            {
                Module1.byc((std.NativeBlock16_99*) A_1.ToPointer(), 
                            a.m_spNativeInstance);
                // Runs only for a non-null wrapper and only after Module1.byc has completed.
                a.bridge__PassIntoNativeCode();
            }
        }

        internal delegate void EntryDelegate(System.IntPtr id, System.IntPtr text);

        public virtual unsafe uint GetLanguageId()
        {
            uint langId = Module1.ResourceTerminologyManager_GetLanguageId(this.m_spNativeInstance);
            System.GC.KeepAlive(this);
            return langId;
        }

        public virtual unsafe string LoadStdString(string source, string sId)
        {
            string text = Module1.String(Module1.ResourceTerminologyManager_LoadStdString(this.m_spNativeInstance, source, sId));
            System.GC.KeepAlive(this);
            return text;
        }

        public virtual unsafe System.Collections.Generic.IReadOnlyDictionary<string, string> LoadDictionary(string assemblyName)
        {
            var dictionary = new System.Collections.Generic.Dictionary<string, string>();
            Module1.ResourceTerminologyManager_LoadDictionary(this.m_spNativeInstance, assemblyName, (id, text) => dictionary[Module1.String(id)] = Module1.String(text));
            System.GC.KeepAlive(this);
            return dictionary;
        }

        /// <summary>
        /// protected virtual method Galsafen::General::ResourceTerminologyManager::bridge__PassIntoNativeCode;
        /// </summary>
        protected virtual void bridge__PassIntoNativeCode()
        {
        }

        /// <summary>
        /// protected virtual method Galsafen::General::ResourceTerminologyManager::Dispose;
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            // The flag has no effect: both branches release the native instance the same way.
            if (A_0)
            {
                this.InternalFinalizer();
            }
            else
            {
                this.InternalFinalizer();
            }
        }

        /// <summary>
        /// public method Galsafen::General::ResourceTerminologyManager::Dispose;
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Tells the runtime that finalization is unnecessary once the native instance is
            // released.
            System.GC.SuppressFinalize(this);
        }
    }
}
