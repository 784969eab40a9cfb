/*
 * Connects chart plot objects (legend, axes, channels, limit lines and a free line) to a native
 * chart implementation by subclassing each one and subscribing to its own mouse and property
 * events in the constructor. Each handler stores a raw CChartCtrlImpl pointer and passes it to
 * Module1 functions together with the event's x and y. The simple handlers forward pointer
 * movement and switch a current cursor between the move and moving cursors around a press. The
 * slider and line handlers also own a wrapper around a native slider or line. They push the
 * object's position or end points to it on every property change and on left or right presses,
 * then forward the press. Nothing here checks or frees the chart pointer, so it must stay valid
 * for as long as a handler can receive events.
 */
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
    /// <summary>
    /// Handler for the legend. The five classes after it repeat the same fields, constructor and
    /// three handlers over other plot base types.
    /// </summary>
    unsafe class PlotLegendMouseHandler : PlotLegendBasic
    {
        /// <summary>
        /// Raw native chart pointer, stored exactly as passed. Every forwarded mouse call hands it
        /// straight to Module1.
        /// </summary>
        CChartCtrlImpl* m_pChartCtrlImpl;

        /// <summary>
        /// Current cursor. It starts as the move cursor, becomes the moving cursor on any press,
        /// and returns to the move cursor on release.
        /// </summary>
        private Cursor m_pMouseCursor;
        private Cursor m_pMouseCursorMove;
        private Cursor m_pMouseCursorMoving;
        /// <summary>
        /// Stored at construction. No method in this class reassigns these three measure cursors.
        /// </summary>
        private Cursor m_pMouseCursorSingleMeasure;
        private Cursor m_pMouseCursorSingle3DMeasure;
        private Cursor m_pMouseCursorMultiMeasureMeasure;

        public unsafe PlotLegendMouseHandler(CChartCtrlImpl* chart, Cursor move, Cursor moving, Cursor singleMeasure, Cursor single3DMeasure, Cursor multiMeasure)
        {
            m_pChartCtrlImpl = chart;
            // The same Cursor object goes into both the current and the move fields, so before the
            // first press the current cursor is the move cursor.
            m_pMouseCursor = move;
            m_pMouseCursorMove = move;
            m_pMouseCursorMoving = moving;
            m_pMouseCursorSingleMeasure = singleMeasure;
            m_pMouseCursorSingle3DMeasure = single3DMeasure;
            m_pMouseCursorMultiMeasureMeasure = multiMeasure;
            // These subscriptions are made on the object's own events, so every instance handles
            // its input from construction on. Subclasses that add handlers to the same events run
            // after these.
            ObjectMouseMove += MouseMove;
            ObjectMouseDown += HandleMouseDown;
            ObjectMouseUp += HandleMouseUp;
        }

        private void MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            CChartCtrlImpl* chartCtrlImpl = m_pChartCtrlImpl;
            int x = e.X;
            int y = e.Y;
            // The event's client coordinates are passed unchanged, and the second argument is
            // always 0 in every MouseMove in this file.
            Module1.Shortcut_MouseMove(chartCtrlImpl, 0, x, y);

            // Keeps this handler reachable until after the native call returns, so the object that
            // supplied the pointer is not collected during the call.
            GC.KeepAlive(this);
        }

        private void HandleMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The button is not checked, so a left, right or middle press all switch to the moving
            // cursor.
            m_pMouseCursor = m_pMouseCursorMoving;
        }

        private void HandleMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Restores the move cursor for any released button, even if no press was seen first.
            m_pMouseCursor = m_pMouseCursorMove;
        }

    }

    /// <summary>
    /// Same behaviour as the legend handler, applied to the Y axis base type.
    /// </summary>
    unsafe class PlotYAxisMouseHandler : PlotYAxis
    {
        CChartCtrlImpl* m_pChartCtrlImpl;

        private Cursor m_pMouseCursor;
        private Cursor m_pMouseCursorMove;
        private Cursor m_pMouseCursorMoving;
        private Cursor m_pMouseCursorSingleMeasure;
        private Cursor m_pMouseCursorSingle3DMeasure;
        private Cursor m_pMouseCursorMultiMeasureMeasure;

        public unsafe PlotYAxisMouseHandler(CChartCtrlImpl* chart, Cursor move, Cursor moving, Cursor singleMeasure, Cursor single3DMeasure, Cursor multiMeasure)
        {
            m_pChartCtrlImpl = chart;
            m_pMouseCursor = move;
            m_pMouseCursorMove = move;
            m_pMouseCursorMoving = moving;
            m_pMouseCursorSingleMeasure = singleMeasure;
            m_pMouseCursorSingle3DMeasure = single3DMeasure;
            m_pMouseCursorMultiMeasureMeasure = multiMeasure;
            ObjectMouseMove += MouseMove;
            ObjectMouseDown += HandleMouseDown;
            ObjectMouseUp += HandleMouseUp;
        }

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

    /// <summary>
    /// Same behaviour as the legend handler, applied to the X axis base type.
    /// </summary>
    unsafe class PlotXAxisMouseHandler : PlotXAxis
    {
        CChartCtrlImpl* m_pChartCtrlImpl;

        private Cursor m_pMouseCursor;
        private Cursor m_pMouseCursorMove;
        private Cursor m_pMouseCursorMoving;
        private Cursor m_pMouseCursorSingleMeasure;
        private Cursor m_pMouseCursorSingle3DMeasure;
        private Cursor m_pMouseCursorMultiMeasureMeasure;

        public unsafe PlotXAxisMouseHandler(CChartCtrlImpl* chart, Cursor move, Cursor moving, Cursor singleMeasure, Cursor single3DMeasure, Cursor multiMeasure)
        {
            m_pChartCtrlImpl = chart;
            m_pMouseCursor = move;
            m_pMouseCursorMove = move;
            m_pMouseCursorMoving = moving;
            m_pMouseCursorSingleMeasure = singleMeasure;
            m_pMouseCursorSingle3DMeasure = single3DMeasure;
            m_pMouseCursorMultiMeasureMeasure = multiMeasure;
            ObjectMouseMove += MouseMove;
            ObjectMouseDown += HandleMouseDown;
            ObjectMouseUp += HandleMouseUp;
        }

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

    /// <summary>
    /// DefaultMember names Item as the default member for reflection and for languages with default
    /// properties. Mouse handling matches the legend handler.
    /// </summary>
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

        public unsafe PlotChannelBarMouseHandler(CChartCtrlImpl* chart, Cursor move, Cursor moving, Cursor singleMeasure, Cursor single3DMeasure, Cursor multiMeasure)
        {
            m_pChartCtrlImpl = chart;
            m_pMouseCursor = move;
            m_pMouseCursorMove = move;
            m_pMouseCursorMoving = moving;
            m_pMouseCursorSingleMeasure = singleMeasure;
            m_pMouseCursorSingle3DMeasure = single3DMeasure;
            m_pMouseCursorMultiMeasureMeasure = multiMeasure;
            ObjectMouseMove += MouseMove;
            ObjectMouseDown += HandleMouseDown;
            ObjectMouseUp += HandleMouseUp;
        }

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

    /// <summary>
    /// Carries the same DefaultMember attribute and the same mouse handling as the channel bar
    /// handler, over the XY trace base type.
    /// </summary>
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

        public unsafe PlotChannelTraceXYMouseHandler(CChartCtrlImpl* chart, Cursor move, Cursor moving, Cursor singleMeasure, Cursor single3DMeasure, Cursor multiMeasure)
        {
            m_pChartCtrlImpl = chart;
            m_pMouseCursor = move;
            m_pMouseCursorMove = move;
            m_pMouseCursorMoving = moving;
            m_pMouseCursorSingleMeasure = singleMeasure;
            m_pMouseCursorSingle3DMeasure = single3DMeasure;
            m_pMouseCursorMultiMeasureMeasure = multiMeasure;
            ObjectMouseMove += MouseMove;
            ObjectMouseDown += HandleMouseDown;
            ObjectMouseUp += HandleMouseUp;
        }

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

    /// <summary>
    /// Base of LimitLineSliderMouseHandler. Its constructor runs first, so its cursor handlers are
    /// subscribed before the slider's handlers.
    /// </summary>
    unsafe class PlotLimitLineYMouseHandler : PlotLimitLineY
    {
        CChartCtrlImpl* m_pChartCtrlImpl;

        private Cursor m_pMouseCursor;
        private Cursor m_pMouseCursorMove;
        private Cursor m_pMouseCursorMoving;
        private Cursor m_pMouseCursorSingleMeasure;
        private Cursor m_pMouseCursorSingle3DMeasure;
        private Cursor m_pMouseCursorMultiMeasureMeasure;

        public unsafe PlotLimitLineYMouseHandler(CChartCtrlImpl* chart, Cursor move, Cursor moving, Cursor singleMeasure, Cursor single3DMeasure, Cursor multiMeasure)
        {
            m_pChartCtrlImpl = chart;
            m_pMouseCursor = move;
            m_pMouseCursorMove = move;
            m_pMouseCursorMoving = moving;
            m_pMouseCursorSingleMeasure = singleMeasure;
            m_pMouseCursorSingle3DMeasure = single3DMeasure;
            m_pMouseCursorMultiMeasureMeasure = multiMeasure;
            ObjectMouseMove += MouseMove;
            ObjectMouseDown += HandleMouseDown;
            ObjectMouseUp += HandleMouseUp;
        }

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
        /// <summary>
        /// Owns the wrapper around the native slider pointer. It is readonly, so Dispose always
        /// resets and disposes the same instance that was created in the constructor.
        /// </summary>
        readonly Wrappers.SliderWrapper m_pChartSlider;

        /// <summary>
        /// This field hides the base field of the same name. MouseEvent below reads this copy,
        /// which holds the same chart argument.
        /// </summary>
        CChartCtrlImpl* m_pChartCtrlImpl;

        public unsafe LimitLineSliderMouseHandler(CChartCtrlImpl* chart, boost.SliderPointer* slider, Cursor move, Cursor moving, Cursor singleMeasure, Cursor single3DMeasure, Cursor multiMeasure)
            : base(chart, move, moving, singleMeasure, single3DMeasure, multiMeasure)
        {
            // the base constructor sets the base's own chart pointer, which the inherited
            // MouseMove uses
            m_pChartCtrlImpl = chart;
            // Wrapping the slider pointer here ties its cleanup to this handler's Dispose.
            m_pChartSlider = new Wrappers.SliderWrapper(slider);
            // Multicast events run in subscription order. On a press, the base's cursor swap
            // therefore runs first, then this handler pushes the slider value and forwards the
            // press.
            ObjectMouseDown += MouseEvent;
            // Any property change, not only Position, triggers a push with click false. A change
            // to some other property still resends the current position.
            PropertyChanged += LimitChanged;
        }

        //! Pushes the limit line's position to the native slider; click tells a mouse click from a change.
        private void SetValueToSlider(object sender, bool click)
        {
            // The cast requires sender to be a PlotLimitLineY, otherwise it throws
            // InvalidCastException. The native slider is reached through the wrapper's
            // op_MemberSelection and receives the current Position and the click flag.
            Module1.IChartSlider_SetValue(Wrappers.SliderWrapper.op_MemberSelection(m_pChartSlider), ((PlotLimitLineY)sender).Position, click);
            // Keeps the handler, and with it the wrapper, alive until the native call finishes.
            GC.KeepAlive(this);
        }

        private void ResetSlider()
        {
            // Called only from Dispose, before the wrapper itself is disposed.
            m_pChartSlider.reset();
        }

        private void MouseEvent(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only left and right presses do any work. Other buttons reach only the KeepAlive
            // below.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // The slider receives the position with click true before the press is passed on
                // to the chart.
                SetValueToSlider(sender, true);

                CChartCtrlImpl* chartCtrlImpl = m_pChartCtrlImpl;
                int x = e.X;
                int y = e.Y;
                // The left and right branches differ only in this second argument: 1 here and 2
                // below. The third argument is always 0.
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

        /// <summary>
        /// Standard dispose pattern. When disposing is false, as it would be from a finalizer,
        /// nothing is done.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // The finally block makes sure the wrapper's Dispose runs even if the reset
                // throws. That exception still propagates afterwards.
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
            // Tells the runtime not to run a finalizer for this object after explicit disposal.
            GC.SuppressFinalize(this);
        }

    }

    /// <summary>
    /// Slider handler built on LimitLineMouseHandler with the same wiring as the Y version. Its
    /// sender cast is to PlotLimitLineX instead.
    /// </summary>
    unsafe class SliderMouseHandler : LimitLineMouseHandler, IDisposable
    {
        /// <summary>
        /// Owned slider wrapper. It is reset and then disposed in Dispose.
        /// </summary>
        readonly Wrappers.SliderWrapper m_pChartSlider;

        /// <summary>
        /// Hides any inherited field of this name and is read by MouseEvent below.
        /// </summary>
        CChartCtrlImpl* m_pChartCtrlImpl;

        public unsafe SliderMouseHandler(CChartCtrlImpl* chart, boost.SliderPointer* slider, Cursor move, Cursor moving, Cursor singleMeasure, Cursor single3DMeasure, Cursor multiMeasure)
            : base(chart, move, moving, singleMeasure, single3DMeasure, multiMeasure)
        {
            // the base constructor sets the base's own chart pointer, which the inherited
            // MouseMove uses
            m_pChartCtrlImpl = chart;
            m_pChartSlider = new Wrappers.SliderWrapper(slider);
            // Runs after any press handlers that the base constructor added, because those were
            // subscribed first.
            ObjectMouseDown += MouseEvent;
            // Any property change resends the current Position with click false.
            PropertyChanged += LimitChanged;
        }

        //! Pushes the limit line's position to the native slider; click tells a mouse click from a change.
        private void SetValueToSlider(object sender, bool click)
        {
            // Sender must be a PlotLimitLineX, or the cast throws InvalidCastException.
            Module1.IChartSlider_SetValue(Wrappers.SliderWrapper.op_MemberSelection(m_pChartSlider), ((PlotLimitLineX)sender).Position, click);
            GC.KeepAlive(this);
        }

        private void ResetSlider()
        {
            m_pChartSlider.reset();
        }

        private void MouseEvent(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Left presses pass 1 and right presses pass 2 as the second argument. Other buttons
            // skip both the slider update and the forwarding.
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
                    // The reset happens first, and the finally block still disposes the wrapper if
                    // the reset throws.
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
            // Dispose(true) does the cleanup. SuppressFinalize then skips finalization.
            GC.SuppressFinalize(this);
        }

    }

    /// <summary>
    /// Links a drawn line to a native line. It has no move forwarding or cursor swapping, only
    /// press forwarding and point synchronisation.
    /// </summary>
    unsafe class LineMouseHandler : PlotLineBase, IDisposable
    {
        /// <summary>
        /// Owned line wrapper. It is reset and then disposed in Dispose.
        /// </summary>
        readonly Wrappers.LineWrapper m_pChartLine;

        /// <summary>
        /// Used only by MouseEvent to forward presses to the chart.
        /// </summary>
        CChartCtrlImpl* m_pChartCtrlImpl;

        public LineMouseHandler(CChartCtrlImpl* chart, boost.LinePointer* line)
        {
            m_pChartCtrlImpl = chart;
            // Wrapping the line pointer here ties its cleanup to Dispose.
            m_pChartLine = new Wrappers.LineWrapper(line);
            ObjectMouseDown += MouseEvent;
            // Every property change resends all four end point coordinates with click false.
            PropertyChanged += PointsChanged;
        }

        //! Pushes the line's points to the native line; click tells a mouse click from a change.
        private void SetValueToLine(object sender, bool click)
        {
            // Sender must be a PlotLineBase, or the cast throws InvalidCastException.
            PlotLineBase line = (PlotLineBase)sender;
            // Both end points are sent in one call. For example, moving only the first point from
            // (0,0) to (2,0) on a line ending at (10,5) still sends 2, 0, 10 and 5.
            Module1.IChartLine_SetPoints(Wrappers.LineWrapper.op_MemberSelection(m_pChartLine), line.X1, line.Y1, line.X2, line.Y2, click);
            GC.KeepAlive(this);
        }

        private void ResetLine()
        {
            // Runs only from Dispose, ahead of the wrapper's own Dispose.
            m_pChartLine.reset();
        }

        private void MouseEvent(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only left and right presses push points and forward the press. Other buttons do
            // nothing.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // The points are synchronised with click true before the press reaches the chart.
                SetValueToLine(sender, true);

                CChartCtrlImpl* chartCtrlImpl = m_pChartCtrlImpl;
                int x = e.X;
                int y = e.Y;
                // Left passes 1 here and right passes 2 below. The third argument is always 0.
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
                    // If this reset throws, the finally block still disposes the line wrapper and
                    // the exception then propagates.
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
            // Calls the dispose path with disposing true, then suppresses finalization.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
