/*
 * Creates, through Module1.byr, the native NativeTerminologyHandle that ResourceTerminologyManager
 * passes to Module1.GetResourceTerminologyManagerWrapper and WrapResourceTerminologyManager when it wraps native blocks. The instance lives until the current
 * AppDomain unloads. Then StaticClass_Dtor hands it to Module1.byt, deletes its 16 bytes and
 * clears the field.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr;
using std;
namespace bridge
{
    internal class NativeTerminologyRoot
    {
        /// <summary>
        /// private static member;
        /// type: bridge::types::NativeTerminologyHandle*
        /// </summary>
        private unsafe static bridge.types.NativeTerminologyHandle* s_instance;

        /// <summary>
        /// static constructor bridge::NativeTerminologyRoot::`static initializer`(void);
        /// </summary>
        static unsafe NativeTerminologyRoot()
        {
            bridge.NativeTerminologyRoot.s_instance = Module1.byr();
            System.AppDomain a = System.AppDomain.CurrentDomain;
            System.EventHandler b = new System.EventHandler(bridge.NativeTerminologyRoot.StaticClass_Dtor);
            // The handler is attached in the same static constructor that creates the object, so
            // any instance that exists has its cleanup registered.
            a.DomainUnload += b;
        }

        /// <summary>
        /// private method bridge::NativeTerminologyRoot::StaticClass_Dtor;
        /// </summary>
        private unsafe static void StaticClass_Dtor(System.Object sender, 
                                                    System.EventArgs e)
        {
            bridge.types.NativeTerminologyHandle* a = bridge.NativeTerminologyRoot.s_instance;
            // Skips all native work when the field is already null, which also makes a second
            // invocation of the handler do nothing.
            if (a != (bridge.types.NativeTerminologyHandle*) IntPtr.Zero.ToPointer())
            {
                Module1.byt((std.NativeBlock16_43*) a, 
                            (std.qd*) a);
                Module1.delete((void*) a, 
                               16UL); // sizeof bridge::types::NativeTerminologyHandle
            }
            bridge.NativeTerminologyRoot.s_instance = (bridge.types.NativeTerminologyHandle*) IntPtr.Zero.ToPointer();
        }

        /// <summary>
        /// public static method bridge::NativeTerminologyRoot::Get;
        /// </summary>
        public unsafe static bridge.types.NativeTerminologyHandle* Get()
        {
            // Callers receive the raw pointer, and one kept past domain unload refers to freed
            // memory.
            return bridge.NativeTerminologyRoot.s_instance;
        }
    }
}
