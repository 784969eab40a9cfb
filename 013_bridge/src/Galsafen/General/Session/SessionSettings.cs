/*
 * Wraps native session settings behind ISessionSettings with the same lifetime as
 * PackageDefinition. Module1.caz supplies the native instance at construction, and Module1.cbb
 * releases it from InternalFinalizer, which both Dispose branches call. __Wrap and __GetWrapper
 * build the managed interface from a native block with Module1.WrapSessionSettings or GetSessionSettingsWrapper and the
 * NativeSessionRoot instance, returning null when the block is empty. __Unwrap copies the
 * wrapper's instance into a target block via Module1.cap.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr;
using Galsafen;
using std;
using Galsafen.General;
namespace Galsafen.General.Session
{
    public class SessionSettings : ISessionSettings, System.IDisposable
    {
        /// <summary>
        /// private member;
        /// type: std::NativeBlock16_105*
        /// </summary>
        private unsafe std.NativeBlock16_105* m_spNativeInstance;

        /// <summary>
        /// public constructor Galsafen::General::Session::SessionSettings::SessionSettings;
        /// </summary>
        public unsafe SessionSettings(std.NativeBlock16_105* A_0)
        {
            this.m_spNativeInstance = Module1.caz(A_0);
            // Prevents collection of this wrapper before Module1.caz has returned and the field
            // holds its result.
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// private method Galsafen::General::Session::SessionSettings::Finalizer;
        /// </summary>
        private void Finalizer()
        {
            this.InternalFinalizer();
        }

        /// <summary>
        /// private method Galsafen::General::Session::SessionSettings::InternalFinalizer;
        /// </summary>
        private unsafe void InternalFinalizer()
        {
            Module1.cbb(this.m_spNativeInstance);
            // Clearing the field means a repeat Dispose passes null to Module1.cbb instead of the
            // pointer already handed over.
            this.m_spNativeInstance = (std.NativeBlock16_105*) IntPtr.Zero.ToPointer();
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// public static method Galsafen::General::Session::SessionSettings::typemap::__GetWrapper;
        /// </summary>
        public unsafe static ISessionSettings typemap__GetWrapper(System.IntPtr A_0)
        {
            std.NativeBlock16_105* a = (std.NativeBlock16_105*) A_0.ToPointer();
            // A zero leading 64-bit word counts as an empty block and maps to null.
            if (*(long*) a == 0L)
            {
                return null;
            }
            return Module1.GetSessionSettingsWrapper(bridge.NativeSessionRoot.Get(), 
                               a);
        }

        /// <summary>
        /// public static method Galsafen::General::Session::SessionSettings::typemap::__Wrap;
        /// </summary>
        public unsafe static ISessionSettings typemap__Wrap(System.IntPtr A_0)
        {
            std.NativeBlock16_105* a = (std.NativeBlock16_105*) A_0.ToPointer();
            if (*(long*) a == 0L)
            {
                return null;
            }
            // Mirrors __GetWrapper except that Module1.WrapSessionSettings is called in place of GetSessionSettingsWrapper.
            return Module1.WrapSessionSettings(bridge.NativeSessionRoot.Get(), 
                               a);
        }

        /// <summary>
        /// public static method Galsafen::General::Session::SessionSettings::typemap::__Unwrap;
        /// </summary>
        public unsafe static void typemap__Unwrap(ISessionSettings A_0, 
                                                  System.IntPtr A_1)
        {
            // The cast throws for other ISessionSettings implementations; with null nothing is
            // copied and the hook is not called.
            SessionSettings a = (SessionSettings) A_0;
            if (a != null)
            {
                Module1.cap((std.NativeBlock16_105*) A_1.ToPointer(), 
                            a.m_spNativeInstance);
                // Reached only after Module1.cap has copied the instance; the hook does nothing in
                // this class.
                a.bridge__PassIntoNativeCode();
            }
        }

        public virtual string CommonAppDataDirectory => this.String(0);

        public virtual string UserAppDataDirectory => this.String(1);

        public virtual string ApplicationName => this.String(2);

        public virtual string ApplicationDirectory => this.String(3);

        public virtual unsafe uint LangID
        {
            get
            {
                uint langId = Module1.SessionSettings_LangID(this.m_spNativeInstance);
                System.GC.KeepAlive(this);
                return langId;
            }
        }

        private unsafe string String(int which)
        {
            string value = Module1.String(Module1.SessionSettings_String(this.m_spNativeInstance, which));
            System.GC.KeepAlive(this);
            return value;
        }

        /// <summary>
        /// protected virtual method Galsafen::General::Session::SessionSettings::bridge__PassIntoNativeCode;
        /// </summary>
        protected virtual void bridge__PassIntoNativeCode()
        {
        }

        /// <summary>
        /// protected virtual method Galsafen::General::Session::SessionSettings::Dispose;
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            // Both branches release the native instance, so Dispose(true) and Dispose(false)
            // behave the same.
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
        /// public method Galsafen::General::Session::SessionSettings::Dispose;
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Finalization is suppressed only after the release has run.
            System.GC.SuppressFinalize(this);
        }
    }
}
