/*
 * Three startup states in order; the zero default is __scrt_native_startup_uninitialized.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal enum __scrt_native_startup_state
{
	__scrt_native_startup_uninitialized, __scrt_native_startup_initializing, __scrt_native_startup_initialized
}
