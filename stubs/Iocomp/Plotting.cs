// Stand-in for Iocomp's plot and plot objects: the plot and each plot object raise the mouse,
// scroll and property events that the chart's handlers are wired to; the host (the example, the
// tests) raises them through the Perform* methods, as the plot control does on Windows input.
// The plot is not a WinForms Control here: creating one needs a display.
using System;
using System.Windows.Forms;

namespace Iocomp.Types
{
    public enum PlotPenStyle { None, Solid, Dot }

    public enum PlotBrushStyle { None, Solid, BackwardDiagonal }
}

namespace Iocomp.Classes
{
    public class PropertyChangedEventArgs : EventArgs
    {
        public PropertyChangedEventArgs(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; }
    }

    public delegate void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e);

    /// <summary>
    /// Iocomp's plot objects also carry appearance and layout properties, but this stub keeps only
    /// the mouse and property events, and they fire only through the Perform* methods and the
    /// property setters of the subclasses.
    /// </summary>
    public class PlotObject
    {
        public event MouseEventHandler ObjectMouseMove;
        public event MouseEventHandler ObjectMouseDown;
        public event MouseEventHandler ObjectMouseUp;
        public event PropertyChangedEventHandler PropertyChanged;

        public void PerformMouseMove(MouseEventArgs e) => ObjectMouseMove?.Invoke(this, e);
        public void PerformMouseDown(MouseEventArgs e) => ObjectMouseDown?.Invoke(this, e);
        public void PerformMouseUp(MouseEventArgs e) => ObjectMouseUp?.Invoke(this, e);

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class PlotLegendBasic : PlotObject { }

    public class PlotLabelBasic : PlotObject { }

    public class PlotDataView : PlotObject { }

    public class PlotChannelBar : PlotObject { }

    /// <summary>
    /// This class is empty in this stub, whereas Iocomp's trace channel also holds the plotted
    /// points, which are added through methods such as AddXY.
    /// </summary>
    public class PlotChannelTraceXY : PlotObject { }

    public class PlotAxis : PlotObject
    {
        private double m_min, m_span = 10;

        public double Min
        {
            get { return m_min; }
            set { m_min = value; OnPropertyChanged(nameof(Min)); }
        }

        public double Span
        {
            get { return m_span; }
            set { m_span = value; OnPropertyChanged(nameof(Span)); }
        }
    }

    public class PlotXAxis : PlotAxis { }

    public class PlotYAxis : PlotAxis { }

    public class PlotLimitLine : PlotObject
    {
        private double m_position;

        public double Position
        {
            get { return m_position; }
            set { m_position = value; OnPropertyChanged(nameof(Position)); }
        }
    }

    public class PlotLimitLineX : PlotLimitLine { }

    public class PlotLimitLineY : PlotLimitLine { }

    public class PlotLineBase : PlotObject
    {
        public double X1 { get; private set; }
        public double Y1 { get; private set; }
        public double X2 { get; private set; }
        public double Y2 { get; private set; }

        public void SetPoints(double x1, double y1, double x2, double y2)
        {
            X1 = x1;
            Y1 = y1;
            X2 = x2;
            Y2 = y2;
            OnPropertyChanged("Points");
        }
    }
}

namespace Iocomp.Instrumentation.Plotting
{
    public class Plot
    {
        public event ScrollEventHandler Scroll;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;

        public void PerformScroll(ScrollEventArgs e) => Scroll?.Invoke(this, e);
        public void PerformMouseDown(MouseEventArgs e) => MouseDown?.Invoke(this, e);
        public void PerformMouseUp(MouseEventArgs e) => MouseUp?.Invoke(this, e);
    }
}
