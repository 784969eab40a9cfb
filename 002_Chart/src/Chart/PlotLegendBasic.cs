using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Reflection;
using Iocomp.Classes;
using Cursor = System.Windows.Forms.Cursor;
using PropertyChangedEventArgs = Iocomp.Classes.PropertyChangedEventArgs;

namespace Chart
{
    unsafe class PlotLegendMouseHandler : PlotLegendBasic
    {
        CChartCtrlImpl* m_pChartCtrlImpl;

        private Cursor m_pMouseCursor;
        private Cursor m_pMouseCursorMove;
        private Cursor m_pMouseCursorMoving;
        private Cursor m_pMouseCursorSingleMeasure;
        private Cursor m_pMouseCursorSingle3DMeasure;
        private Cursor m_pMouseCursorMultiMeasureMeasure;

        private void MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            CChartCtrlImpl* chartCtrlImpl = m_pChartCtrlImpl;
            int x = e.X;
            int y = e.Y;
            Module1.Shortcut_MouseMove(chartCtrlImpl, 0, x, y);

            GC.KeepAlive(this);
        }

        private void HandleMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_pMouseCursor = m_pMouseCursorMoving;
        }

        private void HandleMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_pMouseCursor = m_pMouseCursorMove;
        }

    }

    unsafe class PlotYAxisMouseHandler : PlotYAxis
    {
        CChartCtrlImpl* m_pChartCtrlImpl;

        private Cursor m_pMouseCursor;
        private Cursor m_pMouseCursorMove;
        private Cursor m_pMouseCursorMoving;
        private Cursor m_pMouseCursorSingleMeasure;
        private Cursor m_pMouseCursorSingle3DMeasure;
        private Cursor m_pMouseCursorMultiMeasureMeasure;

        private void MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            CChartCtrlImpl* chartCtrlImpl = m_pChartCtrlImpl;
            int x = e.X;
            int y = e.Y;
            Module1.Shortcut_MouseMove(chartCtrlImpl, 0, x, y);

            GC.KeepAlive(this);
        }

        private void HandleMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_pMouseCursor = m_pMouseCursorMoving;
        }

        private void HandleMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_pMouseCursor = m_pMouseCursorMove;
        }

    }

    unsafe class PlotXAxisMouseHandler : PlotXAxis
    {
        CChartCtrlImpl* m_pChartCtrlImpl;

        private Cursor m_pMouseCursor;
        private Cursor m_pMouseCursorMove;
        private Cursor m_pMouseCursorMoving;
        private Cursor m_pMouseCursorSingleMeasure;
        private Cursor m_pMouseCursorSingle3DMeasure;
        private Cursor m_pMouseCursorMultiMeasureMeasure;

        private void MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            CChartCtrlImpl* chartCtrlImpl = m_pChartCtrlImpl;
            int x = e.X;
            int y = e.Y;
            Module1.Shortcut_MouseMove(chartCtrlImpl, 0, x, y);

            GC.KeepAlive(this);
        }

        private void HandleMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_pMouseCursor = m_pMouseCursorMoving;
        }

        private void HandleMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_pMouseCursor = m_pMouseCursorMove;
        }

    }

    [System.Reflection.DefaultMember("Item")]
    unsafe class PlotChannelBarMouseHandler : PlotChannelBar
    {
        CChartCtrlImpl* m_pChartCtrlImpl;

        private Cursor m_pMouseCursor;
        private Cursor m_pMouseCursorMove;
        private Cursor m_pMouseCursorMoving;
        private Cursor m_pMouseCursorSingleMeasure;
        private Cursor m_pMouseCursorSingle3DMeasure;
        private Cursor m_pMouseCursorMultiMeasureMeasure;

        private void MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            CChartCtrlImpl* chartCtrlImpl = m_pChartCtrlImpl;
            int x = e.X;
            int y = e.Y;
            Module1.Shortcut_MouseMove(chartCtrlImpl, 0, x, y);

            GC.KeepAlive(this);
        }

        private void HandleMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_pMouseCursor = m_pMouseCursorMoving;
        }

        private void HandleMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_pMouseCursor = m_pMouseCursorMove;
        }

    }

    [System.Reflection.DefaultMember("Item")]
    unsafe class PlotChannelTraceXYMouseHandler : PlotChannelTraceXY
    {
        CChartCtrlImpl* m_pChartCtrlImpl;

        private Cursor m_pMouseCursor;
        private Cursor m_pMouseCursorMove;
        private Cursor m_pMouseCursorMoving;
        private Cursor m_pMouseCursorSingleMeasure;
        private Cursor m_pMouseCursorSingle3DMeasure;
        private Cursor m_pMouseCursorMultiMeasureMeasure;

        private void MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            CChartCtrlImpl* chartCtrlImpl = m_pChartCtrlImpl;
            int x = e.X;
            int y = e.Y;
            Module1.Shortcut_MouseMove(chartCtrlImpl, 0, x, y);

            GC.KeepAlive(this);
        }

        private void HandleMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_pMouseCursor = m_pMouseCursorMoving;
        }

        private void HandleMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_pMouseCursor = m_pMouseCursorMove;
        }

    }

    unsafe class PlotLimitLineYMouseHandler : PlotLimitLineY
    {
        CChartCtrlImpl* m_pChartCtrlImpl;

        private Cursor m_pMouseCursor;
        private Cursor m_pMouseCursorMove;
        private Cursor m_pMouseCursorMoving;
        private Cursor m_pMouseCursorSingleMeasure;
        private Cursor m_pMouseCursorSingle3DMeasure;
        private Cursor m_pMouseCursorMultiMeasureMeasure;

        private void MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            CChartCtrlImpl* chartCtrlImpl = m_pChartCtrlImpl;
            int x = e.X;
            int y = e.Y;
            Module1.Shortcut_MouseMove(chartCtrlImpl, 0, x, y);

            GC.KeepAlive(this);
        }

        private void HandleMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_pMouseCursor = m_pMouseCursorMoving;
        }

        private void HandleMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_pMouseCursor = m_pMouseCursorMove;
        }

    }

    unsafe partial class LimitLineSliderMouseHandler : PlotLimitLineYMouseHandler, IDisposable
    {
        readonly Wrappers.SliderWrapper m_pChartSlider;

        CChartCtrlImpl* m_pChartCtrlImpl;

        private void ResetSlider()
        {
            m_pChartSlider.reset();
        }

        private void MouseEvent(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                SetValueToSlider(sender, true);

                CChartCtrlImpl* chartCtrlImpl = m_pChartCtrlImpl;
                int x = e.X;
                int y = e.Y;
                Module1.Shortcut_MouseDown(chartCtrlImpl, 1, 0, x, y);
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                SetValueToSlider(sender, true);

                CChartCtrlImpl* chartCtrlImpl = m_pChartCtrlImpl;
                int x = e.X;
                int y = e.Y;
                Module1.Shortcut_MouseDown(chartCtrlImpl, 2, 0, x, y);
            }

            GC.KeepAlive(this);
        }

        private void LimitChanged(object sender, PropertyChangedEventArgs e)
        {
            SetValueToSlider(sender, false);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ResetSlider();
                }
                finally
                {
                    ((IDisposable)m_pChartSlider).Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }

    unsafe class SliderMouseHandler : LimitLineMouseHandler, IDisposable
    {
        readonly Wrappers.SliderWrapper m_pChartSlider;

        CChartCtrlImpl* m_pChartCtrlImpl;

        private void ResetSlider()
        {
            m_pChartSlider.reset();
        }

        private void MouseEvent(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                SetValueToSlider(sender, true);

                CChartCtrlImpl* chartCtrlImpl = m_pChartCtrlImpl;
                int x = e.X;
                int y = e.Y;
                Module1.Shortcut_MouseDown(chartCtrlImpl, 1, 0, x, y);
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                SetValueToSlider(sender, true);

                CChartCtrlImpl* chartCtrlImpl = m_pChartCtrlImpl;
                int x = e.X;
                int y = e.Y;
                Module1.Shortcut_MouseDown(chartCtrlImpl, 2, 0, x, y);
            }

            GC.KeepAlive(this);
        }

        private void LimitChanged(object sender, PropertyChangedEventArgs e)
        {
            SetValueToSlider(sender, false);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ResetSlider();
                }
                finally
                {
                    ((IDisposable)m_pChartSlider).Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }

    unsafe class LineMouseHandler : PlotLineBase, IDisposable
    {
        readonly Wrappers.LineWrapper m_pChartLine;

        CChartCtrlImpl* m_pChartCtrlImpl;

        private void ResetLine()
        {
            m_pChartLine.reset();
        }

        private void MouseEvent(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                SetValueToLine(sender, true);

                CChartCtrlImpl* chartCtrlImpl = m_pChartCtrlImpl;
                int x = e.X;
                int y = e.Y;
                Module1.Shortcut_MouseDown(chartCtrlImpl, 1, 0, x, y);
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                SetValueToLine(sender, true);

                CChartCtrlImpl* chartCtrlImpl = m_pChartCtrlImpl;
                int x = e.X;
                int y = e.Y;
                Module1.Shortcut_MouseDown(chartCtrlImpl, 2, 0, x, y);
            }

            GC.KeepAlive(this);
        }

        private void PointsChanged(object sender, PropertyChangedEventArgs e)
        {
            SetValueToLine(sender, false);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ResetLine();
                }
                finally
                {
                    ((IDisposable)m_pChartLine).Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
