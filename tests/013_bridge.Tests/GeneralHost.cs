/*
 * Declares P/Invoke entry points into the native xvgeneral library, and a helper that makes the
 * memory blocks they fill. The *_new functions build native general-service objects into
 * caller-supplied 16-byte shared_ptr blocks. The other functions drive those objects: adding
 * terminology entries, posting or failing router messages, starting a monitor on a process,
 * setting process info and reporting progress. bridge_connected reports whether a block is
 * connected to the bridge. New makes a block, passes it to the creator and returns it, and nothing
 * here frees it.
 */
using System;
using System.Runtime.InteropServices;

namespace Galsafen.General.Tests
{
    /// <summary>The native host's side of the general services stand-in (stubs/native/xvgeneral).</summary>
    internal static class GeneralHost
    {
        private const string Library = "xvgeneral";

        [DllImport(Library)] internal static extern void general_package_new(IntPtr sharedPtr);
        [DllImport(Library)] internal static extern void general_session_new(IntPtr sharedPtr, string applicationName, string applicationDirectory);
        [DllImport(Library)] internal static extern void general_terminology_new(IntPtr sharedPtr, uint languageId);
        [DllImport(Library)] internal static extern void general_terminology_add(IntPtr terminology, string source, string id, string text);
        [DllImport(Library)] internal static extern void general_modal_new(IntPtr sharedPtr);
        [DllImport(Library)] internal static extern void general_router_new(IntPtr sharedPtr);
        [DllImport(Library)] internal static extern void general_message_data_new(IntPtr sharedPtr);
        [DllImport(Library)] internal static extern void general_router_post(IntPtr router, int id, IntPtr data);
        [DllImport(Library)] internal static extern void general_router_fail(IntPtr router, string what);
        [DllImport(Library)] internal static extern void general_monitor_new(IntPtr sharedPtr);
        [DllImport(Library)] internal static extern void general_monitor_start(IntPtr monitor, IntPtr process);
        /// <summary>
        /// canCancel and canPause are passed as int flags rather than bool.
        /// </summary>
        [DllImport(Library)] internal static extern void general_process_new(IntPtr sharedPtr, string name, int canCancel, int canPause);
        [DllImport(Library)] internal static extern void general_process_set_info(IntPtr process, int index, string text);
        /// <summary>
        /// state is a plain int, and the three doubles carry elapsed time, current value and time
        /// remaining, in that order.
        /// </summary>
        [DllImport(Library)] internal static extern void general_process_report(IntPtr process, int state, string activity, double elapsed, double value, double remaining);
        [DllImport(Library)] internal static extern int bridge_connected(IntPtr sharedPtr);

        /// <summary>A zeroed shared_ptr block in host memory that the given function fills.</summary>
        internal static IntPtr New(Action<IntPtr> create)
        {
            IntPtr block = Block();
            create(block);
            return block;
        }

        internal static IntPtr Block()
        {
            // Sixteen bytes of unmanaged memory, zeroed by two 64-bit writes at offsets 0 and 8,
            // so a native creator always starts from an empty block.
            IntPtr block = Marshal.AllocHGlobal(16);
            Marshal.WriteInt64(block, 0);
            Marshal.WriteInt64(block, 8, 0);
            return block;
        }
    }
}
