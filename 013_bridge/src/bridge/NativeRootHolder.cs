/*
 * Holds one process-wide native NativePackageHandle. It is created by Module1.bnq the first time
 * the class is touched and released when the current AppDomain unloads. Get hands out the raw
 * pointer, while ownership stays with this class.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr;
using std;
namespace bridge
{
    internal class NativeRootHolder
    {
        /// <summary>
        /// private static member;
        /// type: bridge::types::NativePackageHandle*
        /// </summary>
        private unsafe static bridge.types.NativePackageHandle* s_instance;

        /// <summary>
        /// static constructor bridge::NativeRootHolder::`static initializer`(void);
        /// </summary>
        static unsafe NativeRootHolder()
        {
            bridge.NativeRootHolder.s_instance = Module1.bnq();
            System.AppDomain a = System.AppDomain.CurrentDomain;
            System.EventHandler b = new System.EventHandler(bridge.NativeRootHolder.StaticClass_Dtor);
            // There is no finalizer here, so this DomainUnload handler is the only place in the
            // class that frees the native object.
            a.DomainUnload += b;
        }

        /// <summary>
        /// private method bridge::NativeRootHolder::StaticClass_Dtor;
        /// </summary>
        private unsafe static void StaticClass_Dtor(System.Object sender, 
                                                    System.EventArgs e)
        {
            bridge.types.NativePackageHandle* a = bridge.NativeRootHolder.s_instance;
            if (a != (bridge.types.NativePackageHandle*) IntPtr.Zero.ToPointer())
            {
                // Module1.bns receives the same address under two native pointer types and runs
                // before the delete, while the 16-byte block is still valid.
                Module1.bns((std.NativeBlock16_37*) a, 
                            (std.ko*) a);
                Module1.delete((void*) a, 
                               16UL); // sizeof bridge::types::NativePackageHandle
            }
            // Resetting to null makes Get return null after unload instead of a dangling pointer,
            // and a repeated call skips the delete.
            bridge.NativeRootHolder.s_instance = (bridge.types.NativePackageHandle*) IntPtr.Zero.ToPointer();
        }

        /// <summary>
        /// public static method bridge::NativeRootHolder::Get;
        /// </summary>
        public unsafe static bridge.types.NativePackageHandle* Get()
        {
            // The static constructor has already run by the time this returns, so the result is
            // the created instance until unload and null afterwards.
            return bridge.NativeRootHolder.s_instance;
        }
    }
}
