// Plays the native host of the acquisition bridge: creates a position list and a stage navigator in the
// stand-in engine (stubs/native/acqengine), wraps them as the host would, adds a stage object and
// prints what the observers receive.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Acq;
using Galsafen.Acquisition;

internal static class Program
{
    /// <summary>
    /// The library name is shared by both imports below, so both calls reach the same native module
    /// and act on the same objects.
    /// </summary>
    private const string Engine = "acqengine";
    /// <summary>
    /// The handle returned for kind 1 is the one wrapped as a position list and passed to Add, and
    /// the handle for kind 5 is the one wrapped as a navigator; each kind must stay paired with its
    /// wrapper.
    /// </summary>
    [DllImport(Engine, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_create")] private static extern IntPtr Create(int kind);
    [DllImport(Engine, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acq_list_add")] private static extern int Add(IntPtr list, int type);

    /// <summary>
    /// One observer class serves all four streams below: the element type and the text for each
    /// value come from the caller, and every notification becomes a single console line prefixed by
    /// the stream name.
    /// </summary>
    private sealed class Printer<T> : IObserver<T>
    {
        private readonly string _name;
        private readonly Func<T, string> _format;
        public Printer(string name, Func<T, string> format) { _name = name; _format = format; }
        public void OnNext(T value) => Console.WriteLine($"{_name}: {_format(value)}");
        public void OnCompleted() => Console.WriteLine($"{_name}: completed");
        public void OnError(Exception error) => Console.WriteLine($"{_name}: {error.Message}");
    }

    private static void Main()
    {
        IntPtr nativeList = Create(1), nativeNavigator = Create(5);
        IPositionList list = PositionList.typemap__Wrap(nativeList);
        IStgNavigator navigator = StgNavigator.typemap__Wrap(nativeNavigator);

        list.StageObjects.Subscribe(new Printer<IReadOnlyList<IStageObject>>("stage objects", l => "[" + string.Join(", ", l.Select(o => $"{o.GetType().Name} {o.ID}")) + "]"));
        list.EditionDisabled.Subscribe(new Printer<bool>("edition disabled", b => b.ToString()));
        navigator.FocusMapSettings.State.Subscribe(new Printer<IFocusMapDensityState>("focus map", s => $"{s.Density.Value}, active {s.Density.IsActive}"));
        navigator.MapScanningSettings.State.Subscribe(new Printer<IMapScanningState>("map scanning", s => s.Position.Value.ToString()));

        // The object is added through the native call, not through the wrapper, and the id it
        // returns is what ConvertObjectTo needs next.
        int id = Add(nativeList, (int)StageObjectType.SinglePosition);
        // Wait blocks until each task finishes, so the printed notifications appear in call order;
        // a failed task surfaces from Wait as an AggregateException and ends Main.
        list.ConvertObjectTo(id, StageObjectType.Circle).Wait();
        navigator.FocusMapSettings.SetDensityAsync(FocusMapDensity.Low).Wait();
        navigator.MapScanningSettings.SetPositionAsync(MapScanningType.WholeArea).Wait();
    }
}
