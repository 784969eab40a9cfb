/*
 * Extends two Iocomp plot objects, a label and a data view, so the native chart sees mouse
 * movement over them and the cursor tracks whether a button is held. Both classes match
 * LimitLineMouseHandler: the constructor stores the chart pointer and cursors, then subscribes to
 * the base class's own object mouse events. Moves go to Module1.bfo with 0 and pixel coordinates;
 * a press selects the moving cursor and a release restores the move cursor.
 */
using System;
using System.Windows.Forms;
using Iocomp.Classes;

namespace Chart
{
#pragma warning disable 1591
    internal class LabelMouseHandler : global::Iocomp.Classes.PlotLabelBasic
    {
        unsafe private Cursor m_pMouseCursor;
        unsafe private Cursor m_pMouseCursorMove;
        unsafe private Cursor m_pMouseCursorMoving;
        unsafe private Cursor m_pMouseCursorSingleMeasure;
        unsafe private Cursor m_pMouseCursorSingle3DMeasure;
        unsafe private Cursor m_pMouseCursorMultiMeasureMeasure;
        /// <summary>
        /// Raw native chart pointer that this class never frees, so the chart must outlive this
        /// handler.
        /// </summary>
        unsafe private CChartCtrlImpl* m_pChartCtrlImpl;

        public unsafe LabelMouseHandler(CChartCtrlImpl* chart, Cursor move, Cursor moving, Cursor singleMeasure, Cursor single3DMeasure, Cursor multiMeasure)
        {
            m_pChartCtrlImpl = chart;
            m_pMouseCursor = move;
            m_pMouseCursorMove = move;
            m_pMouseCursorMoving = moving;
            m_pMouseCursorSingleMeasure = singleMeasure;
            m_pMouseCursorSingle3DMeasure = single3DMeasure;
            m_pMouseCursorMultiMeasureMeasure = multiMeasure;
            // Subscribing to its own events means constructing the object is all the wiring
            // needed.
            ObjectMouseMove += MouseMove;
            ObjectMouseDown += HandleMouseDown;
            ObjectMouseUp += HandleMouseUp;
        }
        unsafe private void MouseMove(object sender, MouseEventArgs e)
        {
            Module1.bfo(m_pChartCtrlImpl, 0, e.X, e.Y);
            // Keeps this handler reachable until the native call returns, as only its pointer
            // field is in use then.
            System.GC.KeepAlive(this);
        }

        unsafe private void HandleMouseDown(object sender, MouseEventArgs e)
        {
            // Held-button state lives only in m_pMouseCursor; there is no button check, so any
            // button switches it.
            m_pMouseCursor = m_pMouseCursorMoving;
        }

        unsafe private void HandleMouseUp(object sender, MouseEventArgs e)
        {
            m_pMouseCursor = m_pMouseCursorMove;
        }
    }

    internal class DataViewMouseHandler : global::Iocomp.Classes.PlotDataView
    {
        unsafe private Cursor m_pMouseCursor;
        unsafe private Cursor m_pMouseCursorMove;
        unsafe private Cursor m_pMouseCursorMoving;
        unsafe private Cursor m_pMouseCursorSingleMeasure;
        unsafe private Cursor m_pMouseCursorSingle3DMeasure;
        unsafe private Cursor m_pMouseCursorMultiMeasureMeasure;
        /// <summary>
        /// Same unowned raw chart pointer as in LabelMouseHandler.
        /// </summary>
        unsafe private CChartCtrlImpl* m_pChartCtrlImpl;

        public unsafe DataViewMouseHandler(CChartCtrlImpl* chart, Cursor move, Cursor moving, Cursor singleMeasure, Cursor single3DMeasure, Cursor multiMeasure)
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
        unsafe private void MouseMove(object sender, MouseEventArgs e)
        {
            // Same arguments as the label handler, so these values alone do not tell the native
            // side which object raised the move.
            Module1.bfo(m_pChartCtrlImpl, 0, e.X, e.Y);
            System.GC.KeepAlive(this);
        }

        unsafe private void HandleMouseDown(object sender, MouseEventArgs e)
        {
            m_pMouseCursor = m_pMouseCursorMoving;
        }

        unsafe private void HandleMouseUp(object sender, MouseEventArgs e)
        {
            // Release restores the move cursor whichever button was let go.
            m_pMouseCursor = m_pMouseCursorMove;
        }
    }
#pragma warning restore 1591
}
