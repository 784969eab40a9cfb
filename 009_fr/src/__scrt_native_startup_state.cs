// Start-up state of the module's native half (C runtime); also linked into 008.
internal enum __scrt_native_startup_state
{
    uninitialized,
    initializing,
    initialized
}
