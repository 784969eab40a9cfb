/*
 * Keeps the single native NativeLinkHandle that the PackageDefinition typemap functions pass to
 * Module1.bpi and bph. The static constructor fills it from Module1.bqb on first access to the
 * class and arranges for StaticClass_Dtor to free it on domain unload. Get simply returns the
 * stored pointer.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr;
using std;
namespace bridge
{
    internal class NativeLinkHolder
    {
        /// <summary>
        /// private static member;
        /// type: bridge::types::NativeLinkHandle*
        /// </summary>
        private unsafe static bridge.types.NativeLinkHandle* s_instance;

        /// <summary>
        /// static constructor bridge::NativeLinkHolder::`static initializer`(void);
        /// </summary>
        static unsafe NativeLinkHolder()
        {
            bridge.NativeLinkHolder.s_instance = Module1.bqb();
            System.AppDomain a = System.AppDomain.CurrentDomain;
            System.EventHandler b = new System.EventHandler(bridge.NativeLinkHolder.StaticClass_Dtor);
            // Without this handler the 16-byte native object would outlive the domain, since
            // nothing else in the class frees it.
            a.DomainUnload += b;
        }

        /// <summary>
        /// private method bridge::NativeLinkHolder::StaticClass_Dtor;
        /// </summary>
        private unsafe static void StaticClass_Dtor(System.Object sender, 
                                                    System.EventArgs e)
        {
            bridge.types.NativeLinkHandle* a = bridge.NativeLinkHolder.s_instance;
            if (a != (bridge.types.NativeLinkHandle*) IntPtr.Zero.ToPointer())
            {
                // Module1.bqe gets one address under two native pointer types and must run before
                // the delete, while the memory is still valid.
                Module1.bqe((std.NativeBlock16_46*) a, 
                            (std.ls*) a);
                Module1.delete((void*) a, 
                               16UL); // sizeof bridge::types::NativeLinkHandle
            }
            // Zeroing the field makes a later Get return null rather than freed memory.
            bridge.NativeLinkHolder.s_instance = (bridge.types.NativeLinkHandle*) IntPtr.Zero.ToPointer();
        }

        /// <summary>
        /// public static method bridge::NativeLinkHolder::Get;
        /// </summary>
        public unsafe static bridge.types.NativeLinkHandle* Get()
        {
            return bridge.NativeLinkHolder.s_instance;
        }
    }
}
