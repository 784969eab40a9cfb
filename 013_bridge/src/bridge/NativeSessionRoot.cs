/*
 * Supplies the native NativeSessionHandle that SessionSettings passes to Module1.GetSessionSettingsWrapper and WrapSessionSettings when
 * wrapping native blocks. The pointer comes from Module1.cbd when the class is first used. On
 * DomainUnload, StaticClass_Dtor passes it to Module1.cbf, deletes the block and resets the field.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr;
using std;
namespace bridge
{
    internal class NativeSessionRoot
    {
        /// <summary>
        /// private static member;
        /// type: bridge::types::NativeSessionHandle*
        /// </summary>
        private unsafe static bridge.types.NativeSessionHandle* s_instance;

        /// <summary>
        /// static constructor bridge::NativeSessionRoot::`static initializer`(void);
        /// </summary>
        static unsafe NativeSessionRoot()
        {
            bridge.NativeSessionRoot.s_instance = Module1.cbd();
            System.AppDomain a = System.AppDomain.CurrentDomain;
            System.EventHandler b = new System.EventHandler(bridge.NativeSessionRoot.StaticClass_Dtor);
            // Cleanup is tied to the current domain only; each AppDomain has its own copy of the
            // static field and so its own native object.
            a.DomainUnload += b;
        }

        /// <summary>
        /// private method bridge::NativeSessionRoot::StaticClass_Dtor;
        /// </summary>
        private unsafe static void StaticClass_Dtor(System.Object sender, 
                                                    System.EventArgs e)
        {
            bridge.types.NativeSessionHandle* a = bridge.NativeSessionRoot.s_instance;
            if (a != (bridge.types.NativeSessionHandle*) IntPtr.Zero.ToPointer())
            {
                // Module1.cbf sees the pointer under two native types and must finish before
                // delete frees the memory it refers to.
                Module1.cbf((std.NativeBlock16_47*) a, 
                            (std.rg*) a);
                Module1.delete((void*) a, 
                               16UL); // sizeof bridge::types::NativeSessionHandle
            }
            // After unload, a null field is what Get reports.
            bridge.NativeSessionRoot.s_instance = (bridge.types.NativeSessionHandle*) IntPtr.Zero.ToPointer();
        }

        /// <summary>
        /// public static method bridge::NativeSessionRoot::Get;
        /// </summary>
        public unsafe static bridge.types.NativeSessionHandle* Get()
        {
            return bridge.NativeSessionRoot.s_instance;
        }
    }
}
