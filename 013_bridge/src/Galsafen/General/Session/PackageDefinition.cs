/*
 * Wraps a native package definition object behind IPackageDefinition for managed callers. The
 * constructor gets the pointer it keeps from Module1.bpv, and InternalFinalizer hands that pointer
 * to Module1.bpx and nulls it; both Dispose paths end there. The static typemap functions cross
 * the boundary. __Wrap and __GetWrapper turn a native block into a managed interface through
 * Module1.bph or bpi and the shared NativeLinkHolder instance. __Unwrap copies this wrapper's
 * native instance into a caller-supplied block with Module1.bpe and then calls the
 * bridge__PassIntoNativeCode hook.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr;
using System.Runtime.CompilerServices;
using Galsafen;
using std;
using Galsafen.General;
namespace Galsafen.General.Session
{
    /// <summary>
    /// public ref class Galsafen::General::Session::PackageDefinition : [mscorlib]System.IDisposable, Galsafen::General::Session::IPackageDefinition
    /// </summary>
    public class PackageDefinition : Galsafen.General.Session.IPackageDefinition, System.IDisposable
    {
        /// <summary>
        /// private member;
        /// type: std::NativeBlock16_103*
        /// </summary>
        private unsafe std.NativeBlock16_103* m_spNativeInstance;

        /// <summary>
        /// public constructor Galsafen::General::Session::PackageDefinition::PackageDefinition;
        /// </summary>
        public unsafe PackageDefinition(std.NativeBlock16_103* A_0)
        {
            this.m_spNativeInstance = Module1.bpv(A_0);
            // KeepAlive keeps this object reachable until the native call above has returned and
            // the field has been set.
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// private method Galsafen::General::Session::PackageDefinition::Finalizer;
        /// </summary>
        private void Finalizer()
        {
            // Only forwards to InternalFinalizer, the one place that releases the native instance.
            this.InternalFinalizer();
        }

        /// <summary>
        /// private method Galsafen::General::Session::PackageDefinition::InternalFinalizer;
        /// </summary>
        private unsafe void InternalFinalizer()
        {
            Module1.bpx(this.m_spNativeInstance);
            // Because the field is nulled after release, a second Dispose passes a null pointer to
            // Module1.bpx instead of the one already released.
            this.m_spNativeInstance = (std.NativeBlock16_103*) IntPtr.Zero.ToPointer();
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// public static method Galsafen::General::Session::PackageDefinition::typemap::__GetWrapper;
        /// </summary>
        public unsafe static Galsafen.General.Session.IPackageDefinition
        typemap__GetWrapper(System.IntPtr A_0)
        {
            std.NativeBlock16_103* a = (std.NativeBlock16_103*) A_0.ToPointer();
            // Reads the first 64-bit word of the native block; zero is treated as an empty block
            // and becomes a managed null rather than a wrapper.
            if (*(long*) a == 0L)
            {
                return null;
            }
            // This path differs from __Wrap only in calling Module1.bpi instead of bph. Both
            // receive the NativeLinkHolder instance, which that holder's static constructor
            // creates on first use.
            return Module1.bpi(bridge.NativeLinkHolder.Get(), 
                               a);
        }

        /// <summary>
        /// public static method Galsafen::General::Session::PackageDefinition::typemap::__Wrap;
        /// </summary>
        public unsafe static Galsafen.General.Session.IPackageDefinition
        typemap__Wrap(System.IntPtr A_0)
        {
            std.NativeBlock16_103* a = (std.NativeBlock16_103*) A_0.ToPointer();
            if (*(long*) a == 0L)
            {
                return null;
            }
            return Module1.bph(bridge.NativeLinkHolder.Get(), 
                               a);
        }

        /// <summary>
        /// public static method Galsafen::General::Session::PackageDefinition::typemap::__Unwrap;
        /// </summary>
        public unsafe static void typemap__Unwrap(Galsafen.General.Session.IPackageDefinition A_0,
                                                  System.IntPtr A_1)
        {
            // The cast throws InvalidCastException when the interface is implemented by another
            // class. A null argument passes the cast and leaves the target block untouched.
            Galsafen.General.Session.PackageDefinition a = (Galsafen.General.Session.PackageDefinition) A_0;
            if (a != null)
            {
                Module1.bpe((std.NativeBlock16_103*) A_1.ToPointer(), 
                            a.m_spNativeInstance);
                // Runs only after Module1.bpe has filled the target block. Subclasses can react
                // through this virtual hook, which does nothing here.
                a.bridge__PassIntoNativeCode();
            }
        }

        public virtual unsafe bool IsFeatureEnabled(string feature)
        {
            bool enabled = Module1.PackageDefinition_IsFeatureEnabled(this.m_spNativeInstance, feature) != 0;
            System.GC.KeepAlive(this);
            return enabled;
        }

        public virtual unsafe string GetValue(string valueFeature)
        {
            string value = Module1.String(Module1.PackageDefinition_GetValue(this.m_spNativeInstance, valueFeature));
            System.GC.KeepAlive(this);
            return value;
        }

        public virtual unsafe int? GetValueAsInt(string valueFeature)
        {
            int? value = Module1.PackageDefinition_GetValueAsInt(this.m_spNativeInstance, valueFeature, out int v) != 0 ? v : (int?)null;
            System.GC.KeepAlive(this);
            return value;
        }

        public virtual unsafe double? GetValueAsDouble(string valueFeature)
        {
            double? value = Module1.PackageDefinition_GetValueAsDouble(this.m_spNativeInstance, valueFeature, out double v) != 0 ? v : (double?)null;
            System.GC.KeepAlive(this);
            return value;
        }

        /// <summary>
        /// protected virtual method Galsafen::General::Session::PackageDefinition::bridge__PassIntoNativeCode;
        /// </summary>
        protected virtual void bridge__PassIntoNativeCode()
        {
        }

        /// <summary>
        /// protected virtual method Galsafen::General::Session::PackageDefinition::Dispose;
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            // Both branches release the native instance, so Dispose(true) and a call with false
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
        /// public method Galsafen::General::Session::PackageDefinition::Dispose;
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // SuppressFinalize comes after the release, so the runtime skips finalization for an
            // object whose native instance is already gone.
            System.GC.SuppressFinalize(this);
        }
    }
}
