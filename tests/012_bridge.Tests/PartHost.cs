/*
 * Declares the native particle library's entry points and builds the memory the tests exchange
 * with it. Each native object lives in a zeroed 16-byte host block that a creator function fills
 * as a shared_ptr. Step lists are passed as contiguous arrays of such blocks.
 */
using System;
using System.Runtime.InteropServices;

namespace Galsafen.Part.Tests
{
    /// <summary>The native host's side of the particle engine stand-in (stubs/native/xvpart).</summary>
    internal static class PartHost
    {
        private const string Library = "xvpart";

        internal delegate void NewDelegate(IntPtr sharedPtr);

        [DllImport(Library)] internal static extern void part_wizard_new(IntPtr sharedPtr);
        [DllImport(Library)] internal static extern void part_step_new(IntPtr sharedPtr);
        [DllImport(Library)] internal static extern void part_results_new(IntPtr sharedPtr);
        [DllImport(Library)] internal static extern void part_wizard_set_steps(IntPtr wizard, IntPtr steps, int count);
        [DllImport(Library)] internal static extern void part_results_set_count(IntPtr results, uint total);
        [DllImport(Library)] internal static extern void part_results_fail(IntPtr results, string what);
        [DllImport(Library)] internal static extern int bridge_connected(IntPtr sharedPtr);

        /// <summary>A shared_ptr block in host memory that the given function fills.</summary>
        internal static IntPtr New(NewDelegate create)
        {
            IntPtr block = Block(1);
            create(block);
            return block;
        }

        /// <summary>Zeroed room for count shared_ptrs.</summary>
        internal static IntPtr Block(int count)
        {
            // Each shared_ptr takes 16 bytes, and the block is zeroed because AllocHGlobal leaves
            // memory uninitialized.
            IntPtr block = Marshal.AllocHGlobal(16 * count);
            for (int i = 0; i < 16 * count; i++)
            {
                Marshal.WriteByte(block, i, 0);
            }
            return block;
        }

        internal static void SetSteps(IntPtr wizard, params IntPtr[] steps)
        {
            IntPtr vector = Block(steps.Length);
            for (int i = 0; i < steps.Length; i++)
            {
                // Copies each step's 16 bytes as two eight-byte words into that step's slot of the
                // array.
                Marshal.WriteInt64(vector, 16 * i, Marshal.ReadInt64(steps[i]));
                Marshal.WriteInt64(vector, 16 * i + 8, Marshal.ReadInt64(steps[i], 8));
            }
            part_wizard_set_steps(wizard, vector, steps.Length);
        }
    }
}
