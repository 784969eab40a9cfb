/*
 * Bridges Iocomp plot events and WinForms mouse and scroll events to a native chart object held by
 * raw pointer. LimitLineMouseHandler subscribes to its own limit line's object mouse events in the
 * constructor, forwards moves to Module1.bfo, and swaps the current cursor between the move and
 * moving cursors on press and release. CEventConnector forwards scroll, button and scale-range
 * events, coding buttons as 1 or 2 and adding modifier flags from KeyFlags. SliderWrapper and
 * LineWrapper point at a native smart pointer, read the interface pointer stored in it, and reset
 * or release it.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Iocomp.Classes;

namespace Chart
{
#pragma warning disable 1591
    internal class LimitLineMouseHandler : global::Iocomp.Classes.PlotLimitLineX
    {
        /// <summary>
        /// Cursor now in effect; it starts as the move cursor and only HandleMouseDown and
        /// HandleMouseUp change it.
        /// </summary>
        unsafe private Cursor m_pMouseCursor;
        unsafe private Cursor m_pMouseCursorMove;
        unsafe private Cursor m_pMouseCursorMoving;
        unsafe private Cursor m_pMouseCursorSingleMeasure;
        unsafe private Cursor m_pMouseCursorSingle3DMeasure;
        unsafe private Cursor m_pMouseCursorMultiMeasureMeasure;
        /// <summary>
        /// Raw native chart pointer that this class never frees, so the chart must outlive the
        /// handler.
        /// </summary>
        unsafe private CChartCtrlImpl* m_pChartCtrlImpl;

        public unsafe LimitLineMouseHandler(CChartCtrlImpl* chart, Cursor move, Cursor moving, Cursor singleMeasure, Cursor single3DMeasure, Cursor multiMeasure)
        {
            m_pChartCtrlImpl = chart;
            m_pMouseCursor = move;
            m_pMouseCursorMove = move;
            m_pMouseCursorMoving = moving;
            m_pMouseCursorSingleMeasure = singleMeasure;
            m_pMouseCursorSingle3DMeasure = single3DMeasure;
            m_pMouseCursorMultiMeasureMeasure = multiMeasure;
            // Handlers are attached once here and never detached in this class, so the limit line
            // needs no outside wiring.
            ObjectMouseMove += MouseMove;
            ObjectMouseDown += HandleMouseDown;
            ObjectMouseUp += HandleMouseUp;
        }
        unsafe private void MouseMove(object sender, MouseEventArgs e)
        {
            // Every move is forwarded with 0 and the event's pixel coordinates; the pressed button
            // is not passed.
            Module1.bfo(m_pChartCtrlImpl, 0, e.X, e.Y);
            // Keeps this object reachable until the native call returns, since only its raw
            // pointer field is in use during it.
            System.GC.KeepAlive(this);
        }

        unsafe private void HandleMouseDown(object sender, MouseEventArgs e)
        {
            // While a button is held the moving cursor is in effect; any button press switches to
            // it.
            m_pMouseCursor = m_pMouseCursorMoving;
        }

        unsafe private void HandleMouseUp(object sender, MouseEventArgs e)
        {
            m_pMouseCursor = m_pMouseCursorMove;
        }
    }
}

namespace Wrappers
{
    unsafe internal partial class SliderWrapper : IDisposable
    {
        /// <summary>
        /// Points at a native smart-pointer object whose first field is read as the slider
        /// interface pointer.
        /// </summary>
        private unsafe boost.SliderPointer* m_ppObj;

        public static unsafe Chart.IChartSlider* op_MemberSelection(SliderWrapper pp)
        {
            // Double dereference that reads the IChartSlider* stored where m_ppObj points; unlike
            // reset there is no null check, so m_ppObj must be set first.
            return *((Chart.IChartSlider**)pp.m_ppObj);
        }

        unsafe public void reset()
        {
            // With no pointer held the native reset is skipped, so reset on an empty wrapper does
            // nothing.
            if (m_ppObj != null)
                Module1.boc(m_ppObj);

            System.GC.KeepAlive(this);
        }

        unsafe protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Release happens only on explicit disposal; a call with false does nothing in this
            // method.
            if (disposing)
            {
                ReleaseSlider();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }

    unsafe internal partial class LineWrapper : IDisposable
    {
        private unsafe boost.LinePointer* m_ppObj;

        public static unsafe Chart.IChartLine* op_MemberSelection(LineWrapper pp)
        {
            // Same double dereference as SliderWrapper, yielding the IChartLine* held in the
            // native pointer; m_ppObj must be non-null.
            return *((Chart.IChartLine**)pp.m_ppObj);
        }

        unsafe public void reset()
        {
            // Null-guarded like SliderWrapper.reset; only the native call differs.
            if (m_ppObj != null)
                Module1.bno(m_ppObj);

            System.GC.KeepAlive(this);
        }

        unsafe protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseLine();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}

namespace Chart
{
    internal class CEventConnector
    {
        private unsafe CChartCtrlImpl* m_pChartCtrlImpl;
        private unsafe CChartCtrl* m_pChartCtrl;
        private CChartCtrl.ChartMode m_chartMode;

        public unsafe CEventConnector(CChartCtrlImpl* pCharCtrlImpl, CChartCtrl* pChartCtrl)
        {
            this.m_pChartCtrlImpl = pCharCtrlImpl;
            this.m_pChartCtrl = pChartCtrl;
        }

        /// <summary>
        /// Only the chart pointer is passed; the scroll type and position in e are not forwarded.
        /// </summary>
        unsafe public void OnScroll(object sender, ScrollEventArgs e)
        {
            Module1.beq(m_pChartCtrlImpl);
            System.GC.KeepAlive(this);
        }

        unsafe public void MouseDown(object sender, MouseEventArgs e)
        {
            // Left is sent as 1 and right as 2; middle and extra buttons make no native call.
            if (e.Button == MouseButtons.Left)
            {
                Module1.bfn(m_pChartCtrlImpl, 1, KeyFlags(), e.X, e.Y);
            }
            else if (e.Button == MouseButtons.Right)
            {
                Module1.bfn(m_pChartCtrlImpl, 2, KeyFlags(), e.X, e.Y);
            }

            System.GC.KeepAlive(this);
        }

        unsafe public void MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Same 1 and 2 button codes as MouseDown, with modifiers read at release time.
                Module1.bfp(m_pChartCtrlImpl, 1, KeyFlags(), e.X, e.Y);
            }
            else if (e.Button == MouseButtons.Right)
            {
                Module1.bfp(m_pChartCtrlImpl, 2, KeyFlags(), e.X, e.Y);
            }

            System.GC.KeepAlive(this);
        }

        public unsafe void ScaleRange_PropertyChanged(object sender, Iocomp.Classes.PropertyChangedEventArgs e)
        {
            // The sender and event args go through unchanged with the chart pointer.
            Module1.OnScaleRangeChanged(m_pChartCtrlImpl, sender, e);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Builds a modifier mask from GetKeyState, whose result is negative while a key is down.
        /// Codes 17 and 16 are the Win32 Ctrl and Shift keys, and each flag equals its key code:
        /// Ctrl alone gives 17, Shift alone gives 16, neither gives 0.
        /// </summary>
        private static short KeyFlags()
        {
            short flags = 0;
            if (Module1.GetKeyState(17) < 0)
                flags = 17;

            if (Module1.GetKeyState(16) < 0)
                flags |= 16;

            return flags;
        }
    }
#pragma warning restore 1591
}
