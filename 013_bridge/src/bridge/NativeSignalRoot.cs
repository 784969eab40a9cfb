/*
 * Provides the one native NativeSignalHandle shared by ProcessMonitor and
 * ProcessMonitor_SignalHandler. ProcessMonitor queries it through Module1.FindProcessMonitorSignalHandler, and the handler
 * attaches to and detaches from it with Module1.ConnectProcessMonitorSignalHandler and DisconnectProcessMonitorSignalHandler. Module1.bsi creates it when the class
 * initialises, and StaticClass_Dtor frees it at domain unload.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr;
using std;
namespace bridge
{
    internal class NativeSignalRoot
    {
        /// <summary>
        /// private static member;
        /// type: bridge::NativeSignalHandle*
        /// </summary>
        private unsafe static bridge.NativeSignalHandle* s_instance;

        /// <summary>
        /// static constructor bridge::NativeSignalRoot::`static initializer`(void);
        /// </summary>
        static unsafe NativeSignalRoot()
        {
            bridge.NativeSignalRoot.s_instance = Module1.bsi();
            System.AppDomain a = System.AppDomain.CurrentDomain;
            System.EventHandler b = new System.EventHandler(bridge.NativeSignalRoot.StaticClass_Dtor);
            a.DomainUnload += b;
        }

        /// <summary>
        /// private method bridge::NativeSignalRoot::StaticClass_Dtor;
        /// </summary>
        private unsafe static void StaticClass_Dtor(System.Object sender, 
                                                    System.EventArgs e)
        {
            bridge.NativeSignalHandle* a = bridge.NativeSignalRoot.s_instance;
            if (a != (bridge.NativeSignalHandle*) IntPtr.Zero.ToPointer())
            {
                // Unlike the other holders, a single typed pointer goes to Module1.brx, and the
                // block deleted afterwards is 32 bytes rather than 16.
                Module1.brx(a);
                Module1.delete((void*) a, 
                               32UL); // sizeof bridge::NativeSignalHandle
            }
            // From here on Get returns null, so a handler that connects or detaches later passes a
            // null root to Module1.
            bridge.NativeSignalRoot.s_instance = (bridge.NativeSignalHandle*) IntPtr.Zero.ToPointer();
        }

        /// <summary>
        /// public static method bridge::NativeSignalRoot::Get;
        /// </summary>
        public unsafe static bridge.NativeSignalHandle* Get()
        {
            return bridge.NativeSignalRoot.s_instance;
        }
    }
}
