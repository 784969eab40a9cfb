// Plays the native host of the chart control: creates a chart in the stand-in, builds its
// handlers over a plot, raises a mouse move on the data view and moves the slider's limit line,
// then prints what the native chart received.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Chart;
using Iocomp.Instrumentation.Plotting;

internal static class Program
{
    private const string Native = "chartctrl";

    [StructLayout(LayoutKind.Sequential)]
    private struct ChartEvent
    {
        public int Kind, Button, Flags, X, Y, Click;
        public double A, B, C, D;
    }

    [DllImport(Native, CallingConvention = CallingConvention.Cdecl)] private static extern IntPtr chart_create();
    [DllImport(Native, CallingConvention = CallingConvention.Cdecl)] private static extern IntPtr chart_create_element(IntPtr chart);
    [DllImport(Native, CallingConvention = CallingConvention.Cdecl)] private static extern int chart_event_count(IntPtr chart);
    [DllImport(Native, CallingConvention = CallingConvention.Cdecl)] private static extern int chart_event_at(IntPtr chart, int index, out ChartEvent e);

    private static unsafe void Main()
    {
        IntPtr chart = chart_create();
        Cursor move = new Cursor(new Bitmap(16, 16).GetHicon()), moving = new Cursor(new Bitmap(16, 16).GetHicon());
        using (ChartHandlers handlers = new ChartHandlers(new Plot(), (CChartCtrlImpl*)chart, null, move, moving, move, move, move,
            (boost.SliderPointer*)chart_create_element(chart), (boost.SliderPointer*)chart_create_element(chart), (boost.LinePointer*)chart_create_element(chart)))
        {
            handlers.DataView.PerformMouseMove(new MouseEventArgs(MouseButtons.None, 0, 120, 45, 0));
            handlers.Slider.Position = 3.5;
        }

        string[] kinds = { "", "mouse move", "mouse down", "mouse up", "scroll", "range", "slider value", "line points", "released" };
        for (int i = 0; i < chart_event_count(chart); i++)
        {
            ChartEvent e;
            chart_event_at(chart, i, out e);
            Console.WriteLine("{0}: x {1} y {2} value {3} click {4}", kinds[e.Kind], e.X, e.Y, e.A, e.Click != 0);
        }
    }
}
