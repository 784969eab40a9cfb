// The native host's side of the stand-in acquisition engine (stubs/native/acqengine), as the tests drive it.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Acq.Tests
{
    /// <summary>
    /// Binds the native acqengine library with the Cdecl convention. Create makes a native object
    /// of one of the kind constants, and the other entry points act on it from the engine's side:
    /// adding and selecting list entries, locking editing, reading the must-acquire flag, and
    /// setting a circle's diameter or a named double property. Recorder is an observer that keeps
    /// every pushed value in order and exposes the last one. It rethrows any OnError, so a failing
    /// stream fails the test.
    /// </summary>
    internal static class Host
    {
        private const string Library = "acqengine";
        public const int PositionList = 1, ZStack = 3, MacroImage = 4, Navigator = 5;

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_create")] public static extern IntPtr Create(int kind);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_list_add")] public static extern int Add(IntPtr list, int type);
        /// <summary>
        /// count is passed apart from the array, so it tells the engine how many ids to read.
        /// </summary>
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_list_select")] public static extern void Select(IntPtr list, int[] ids, int count);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_list_set_edition_disabled")] public static extern void SetEditionDisabled(IntPtr list, int flag);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_list_must_acquire")] public static extern int MustAcquire(IntPtr list, int id);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_list_set_diameter")] public static extern int SetDiameter(IntPtr list, int id, double diameter);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_set_property")] public static extern void SetProperty(IntPtr model, string name, double value);
    }

    internal sealed class Recorder<T> : IObserver<T>
    {
        public readonly List<T> Values = new List<T>();
        public void OnNext(T value) => Values.Add(value);
        public void OnCompleted() { }
        public void OnError(Exception error) => throw error;
        /// <summary>
        /// Reads the final recorded value and throws if nothing has been recorded.
        /// </summary>
        public T Last => Values[Values.Count - 1];
    }
}
