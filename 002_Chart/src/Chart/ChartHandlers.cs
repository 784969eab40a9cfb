/*
 * What the native chart control did when it built its plot: one mouse handler per kind of plot
 * object, all on the same native chart and cursors, the slider, limit-line slider and line
 * handlers on the native slider and line pointers handed to them, and a CEventConnector that
 * forwards the plot's scroll and mouse events and the axes' range changes to the native chart.
 */
using System;
using System.Windows.Forms;
using Iocomp.Instrumentation.Plotting;

namespace Chart
{
    internal sealed unsafe class ChartHandlers : IDisposable
    {
        public readonly PlotLegendMouseHandler Legend;
        public readonly PlotXAxisMouseHandler XAxis;
        public readonly PlotYAxisMouseHandler YAxis;
        public readonly PlotChannelBarMouseHandler ChannelBar;
        public readonly PlotChannelTraceXYMouseHandler ChannelTraceXY;
        public readonly LimitLineMouseHandler LimitLineX;
        public readonly PlotLimitLineYMouseHandler LimitLineY;
        public readonly LabelMouseHandler Label;
        public readonly DataViewMouseHandler DataView;
        public readonly SliderMouseHandler Slider;
        public readonly LimitLineSliderMouseHandler LimitLineSlider;
        public readonly LineMouseHandler Line;
        public readonly CEventConnector Connector;

        public ChartHandlers(Plot plot, CChartCtrlImpl* chart, CChartCtrl* chartCtrl, Cursor move, Cursor moving, Cursor singleMeasure, Cursor single3DMeasure, Cursor multiMeasure,
            boost.SliderPointer* slider, boost.SliderPointer* limitLineSlider, boost.LinePointer* line)
        {
            Legend = new PlotLegendMouseHandler(chart, move, moving, singleMeasure, single3DMeasure, multiMeasure);
            XAxis = new PlotXAxisMouseHandler(chart, move, moving, singleMeasure, single3DMeasure, multiMeasure);
            YAxis = new PlotYAxisMouseHandler(chart, move, moving, singleMeasure, single3DMeasure, multiMeasure);
            ChannelBar = new PlotChannelBarMouseHandler(chart, move, moving, singleMeasure, single3DMeasure, multiMeasure);
            ChannelTraceXY = new PlotChannelTraceXYMouseHandler(chart, move, moving, singleMeasure, single3DMeasure, multiMeasure);
            LimitLineX = new LimitLineMouseHandler(chart, move, moving, singleMeasure, single3DMeasure, multiMeasure);
            LimitLineY = new PlotLimitLineYMouseHandler(chart, move, moving, singleMeasure, single3DMeasure, multiMeasure);
            Label = new LabelMouseHandler(chart, move, moving, singleMeasure, single3DMeasure, multiMeasure);
            DataView = new DataViewMouseHandler(chart, move, moving, singleMeasure, single3DMeasure, multiMeasure);
            Slider = new SliderMouseHandler(chart, slider, move, moving, singleMeasure, single3DMeasure, multiMeasure);
            LimitLineSlider = new LimitLineSliderMouseHandler(chart, limitLineSlider, move, moving, singleMeasure, single3DMeasure, multiMeasure);
            Line = new LineMouseHandler(chart, line);

            Connector = new CEventConnector(chart, chartCtrl);
            plot.Scroll += Connector.OnScroll;
            plot.MouseDown += Connector.MouseDown;
            plot.MouseUp += Connector.MouseUp;
            XAxis.PropertyChanged += Connector.ScaleRange_PropertyChanged;
            YAxis.PropertyChanged += Connector.ScaleRange_PropertyChanged;
        }

        public void Dispose()
        {
            Slider.Dispose();
            LimitLineSlider.Dispose();
            Line.Dispose();
        }
    }
}
