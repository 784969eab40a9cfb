// The host's side of the stand-in native chart (stubs/native/chartctrl) and of the keyboard
// (stubs/native/user32): a chart with its handlers over a plot, and what the chart received.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Chart;
using Iocomp.Instrumentation.Plotting;

namespace Chart.Tests
{
    /// <summary>
    /// Laid out sequentially so that chart_event_at can fill it through an out parameter. The field
    /// order (six ints, then four doubles) therefore has to match what the native side writes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct ChartEvent
    {
        /// <summary>
        /// These are the values Kind can take, one for each sort of event the chart records.
        /// </summary>
        public const int Move = 1, Down = 2, Up = 3, Scroll = 4, Range = 5, SliderValue = 6, LinePoints = 7, Released = 8;
        public int Kind, Button, Flags, X, Y, Click;
        public double A, B, C, D;
    }

    /// <summary>
    /// Owns one native chart and the ChartHandlers built over it. Tests drive the handlers, then
    /// read back through Received what reached the native side.
    /// </summary>
    internal sealed unsafe class NativeChart : IDisposable
    {
        private const string Library = "chartctrl";

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern IntPtr chart_create();
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern void chart_destroy(IntPtr chart);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern IntPtr chart_create_element(IntPtr chart);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern int chart_event_count(IntPtr chart);
        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern int chart_event_at(IntPtr chart, int index, out ChartEvent e);
        [DllImport("user32")] private static extern int SetKeyboardState(byte[] state);

        /// <summary>
        /// This is created in a field initializer, which runs before the constructor body, so the
        /// handle already exists when the constructor passes it to ChartHandlers.
        /// </summary>
        private readonly IntPtr m_chart = chart_create();
        public readonly Plot Plot = new Plot();
        /// <summary>
        /// Both cursors come from blank 16x16 bitmaps. Move is also passed for three further cursor
        /// arguments of ChartHandlers.
        /// </summary>
        public readonly Cursor Move = new Cursor(new Bitmap(16, 16).GetHicon()), Moving = new Cursor(new Bitmap(16, 16).GetHicon());
        public readonly ChartHandlers Handlers;

        public NativeChart()
        {
            // The arguments are the plot, the chart handle seen as CChartCtrlImpl*, null, five
            // cursors, and three elements made by the same native chart: two slider pointers and
            // one line pointer. Their order must match the ChartHandlers constructor.
            Handlers = new ChartHandlers(Plot, (CChartCtrlImpl*)m_chart, null, Move, Moving, Move, Move, Move,
                (boost.SliderPointer*)chart_create_element(m_chart), (boost.SliderPointer*)chart_create_element(m_chart), (boost.LinePointer*)chart_create_element(m_chart));
        }

        /// <summary>
        /// Copies the recorded events in index order. The count is read again on every pass, and
        /// the return value of chart_event_at is not checked.
        /// </summary>
        public List<ChartEvent> Received()
        {
            List<ChartEvent> events = new List<ChartEvent>();
            for (int i = 0; i < chart_event_count(m_chart); i++)
            {
                ChartEvent e;
                chart_event_at(m_chart, i, out e);
                events.Add(e);
            }
            return events;
        }

        //! Holds the given virtual keys down on this thread, and only those.
        public static void HoldKeys(params int[] keys)
        {
            // Every entry starts at zero and only the listed keys get the 0x80 down bit, so the
            // whole keyboard state is replaced. A key outside 0 to 255 throws before
            // SetKeyboardState is called.
            byte[] state = new byte[256];
            foreach (int key in keys)
            {
                state[key] = 0x80;
            }
            SetKeyboardState(state);
        }

        public void Dispose()
        {
            // The handlers are disposed first because they hold the chart pointer and its
            // elements, which chart_destroy releases.
            Handlers.Dispose();
            chart_destroy(m_chart);
        }
    }
}
