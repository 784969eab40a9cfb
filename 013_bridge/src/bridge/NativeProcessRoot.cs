/*
 * Owns the shared NativeProcessHandle that ProcessMonitor's __Wrap and __GetWrapper hand to
 * Module1.WrapProcessMonitor and GetProcessMonitorWrapper. Module1.bsk creates it in the static constructor, which runs before the
 * first Get. StaticClass_Dtor tears it down when the current AppDomain unloads.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr;
using std;
namespace bridge
{
    internal class NativeProcessRoot
    {
        /// <summary>
        /// private static member;
        /// type: bridge::types::NativeProcessHandle*
        /// </summary>
        private unsafe static bridge.types.NativeProcessHandle* s_instance;

        /// <summary>
        /// static constructor bridge::NativeProcessRoot::`static initializer`(void);
        /// </summary>
        static unsafe NativeProcessRoot()
        {
            bridge.NativeProcessRoot.s_instance = Module1.bsk();
            System.AppDomain a = System.AppDomain.CurrentDomain;
            System.EventHandler b = new System.EventHandler(bridge.NativeProcessRoot.StaticClass_Dtor);
            // Registered exactly once, because a static constructor runs once per domain.
            a.DomainUnload += b;
        }

        /// <summary>
        /// private method bridge::NativeProcessRoot::StaticClass_Dtor;
        /// </summary>
        private unsafe static void StaticClass_Dtor(System.Object sender, 
                                                    System.EventArgs e)
        {
            bridge.types.NativeProcessHandle* a = bridge.NativeProcessRoot.s_instance;
            // The null test makes the handler do nothing if the pointer is already cleared or
            // Module1.bsk returned null.
            if (a != (bridge.types.NativeProcessHandle*) IntPtr.Zero.ToPointer())
            {
                // Module1.bsm is given the block under two pointer types; only afterwards is the
                // 16-byte allocation released.
                Module1.bsm((std.NativeBlock16_41*) a, 
                            (std.nb*) a);
                Module1.delete((void*) a, 
                               16UL); // sizeof bridge::types::NativeProcessHandle
            }
            // Cleared so that no later caller of Get receives the released address.
            bridge.NativeProcessRoot.s_instance = (bridge.types.NativeProcessHandle*) IntPtr.Zero.ToPointer();
        }

        /// <summary>
        /// public static method bridge::NativeProcessRoot::Get;
        /// </summary>
        public unsafe static bridge.types.NativeProcessHandle* Get()
        {
            return bridge.NativeProcessRoot.s_instance;
        }
    }
}
