/*
 * HandlerTests and EventConnectorTests drive Iocomp plot objects of a NativeChart and compare, in
 * order, the events it received with what they expect. ConversionTests check the Module1 helpers
 * for colours, styles, alignments, fonts, tick values, near equality and the licence key.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Iocomp.Classes;
using Iocomp.Instrumentation.Plotting;
using Iocomp.Licensing;
using Iocomp.Types;
using Xunit;

namespace Chart.Tests
{
    public class HandlerTests
    {
        /// <summary>
        /// The eleven plot objects that take mouse input; the line is left out and tested on its
        /// own.
        /// </summary>
        private static PlotObject[] MouseObjects(ChartHandlers h) => new PlotObject[]
        {
            h.Legend, h.XAxis, h.YAxis, h.ChannelBar, h.ChannelTraceXY, h.LimitLineX, h.LimitLineY, h.Label, h.DataView, h.Slider, h.LimitLineSlider
        };

        [Fact]
        public void MouseMoveOnEveryPlotObjectReachesTheChart()
        {
            using (NativeChart chart = new NativeChart())
            {
                PlotObject[] objects = MouseObjects(chart.Handlers);
                for (int i = 0; i < objects.Length; i++)
                {
                    // X is the index and Y is 100 plus the index, so the moves show both which
                    // object fired and in what order.
                    objects[i].PerformMouseMove(new MouseEventArgs(MouseButtons.None, 0, i, 100 + i, 0));
                }
                var moves = chart.Received().Select(e => Tuple.Create(e.Kind, e.X, e.Y));
                Assert.Equal(Enumerable.Range(0, objects.Length).Select(i => Tuple.Create(ChartEvent.Move, i, 100 + i)), moves);
            }
        }

        [Fact]
        public void MouseDownAndUpSwapTheCursor()
        {
            using (NativeChart chart = new NativeChart())
            {
                foreach (PlotObject target in MouseObjects(chart.Handlers))
                {
                    Type handler = target.GetType();
                    // GetField with NonPublic does not return private fields declared on a base
                    // class, so this walks up to the type that declares m_pMouseCursor.
                    while (handler.GetField("m_pMouseCursor", BindingFlags.NonPublic | BindingFlags.Instance) == null)
                    {
                        handler = handler.BaseType;
                    }
                    FieldInfo cursor = handler.GetField("m_pMouseCursor", BindingFlags.NonPublic | BindingFlags.Instance);
                    // The cursor starts as the chart's Move cursor, becomes Moving while the
                    // middle button is down, and returns on release.
                    Assert.Same(chart.Move, cursor.GetValue(target));
                    target.PerformMouseDown(new MouseEventArgs(MouseButtons.Middle, 1, 0, 0, 0));
                    Assert.Same(chart.Moving, cursor.GetValue(target));
                    target.PerformMouseUp(new MouseEventArgs(MouseButtons.Middle, 1, 0, 0, 0));
                    Assert.Same(chart.Move, cursor.GetValue(target));
                }
            }
        }

        [Fact]
        public void SlidersPushTheirValueOnChangeAndOnClick()
        {
            using (NativeChart chart = new NativeChart())
            {
                foreach (PlotLimitLine slider in new PlotLimitLine[] { chart.Handlers.Slider, chart.Handlers.LimitLineSlider })
                {
                    // Setting Position pushes the value with click 0; a right press pushes it with
                    // click 1 then a Down with button 2, a middle press sends nothing, and a left
                    // press pushes it again then a Down with button 1.
                    slider.Position = 2.5;
                    slider.PerformMouseDown(new MouseEventArgs(MouseButtons.Right, 1, 7, 8, 0));
                    slider.PerformMouseDown(new MouseEventArgs(MouseButtons.Middle, 1, 7, 8, 0));
                    slider.PerformMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 9, 10, 0));
                }
                var received = chart.Received().Select(e => Tuple.Create(e.Kind, e.Click, e.A, e.Button, e.X)).ToArray();
                var once = new[]
                {
                    Tuple.Create(ChartEvent.SliderValue, 0, 2.5, 0, 0),
                    Tuple.Create(ChartEvent.SliderValue, 1, 2.5, 0, 0),
                    Tuple.Create(ChartEvent.Down, 0, 0.0, 2, 7),
                    Tuple.Create(ChartEvent.SliderValue, 1, 2.5, 0, 0),
                    Tuple.Create(ChartEvent.Down, 0, 0.0, 1, 9),
                };
                // Both sliders produce the same five events in turn, so the expected list is
                // repeated.
                Assert.Equal(once.Concat(once), received);
            }
        }

        [Fact]
        public void LinePushesItsPointsOnChangeAndOnClick()
        {
            using (NativeChart chart = new NativeChart())
            {
                // The points are compared by their sum, 1 + 2 + 3 + 4 = 10: SetPoints pushes them
                // with click 0, the left press with click 1 before the Down at X 5.
                chart.Handlers.Line.SetPoints(1, 2, 3, 4);
                chart.Handlers.Line.PerformMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 5, 6, 0));
                var received = chart.Received().Select(e => Tuple.Create(e.Kind, e.Click, e.A + e.B + e.C + e.D, e.X)).ToArray();
                Assert.Equal(new[]
                {
                    Tuple.Create(ChartEvent.LinePoints, 0, 10.0, 0),
                    Tuple.Create(ChartEvent.LinePoints, 1, 10.0, 0),
                    Tuple.Create(ChartEvent.Down, 0, 0.0, 5),
                }, received);
            }
        }

        [Fact]
        public void DisposingReleasesTheSlidersAndTheLine()
        {
            using (NativeChart chart = new NativeChart())
            {
                chart.Handlers.Dispose();
                // Disposing the handlers releases the two sliders and the line, one Released event
                // each.
                Assert.Equal(3, chart.Received().Count(e => e.Kind == ChartEvent.Released));
            }
        }
    }

    public class EventConnectorTests
    {
        [Fact]
        public void ScrollMouseAndRangeEventsAreForwarded()
        {
            using (NativeChart chart = new NativeChart())
            {
                // HoldKeys sets the value the following mouse events carry as Flags; without
                // arguments the flags are expected to be 0.
                NativeChart.HoldKeys(17);
                chart.Plot.PerformScroll(new ScrollEventArgs(ScrollEventType.SmallIncrement, 1));
                chart.Plot.PerformMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 3, 4, 0));
                NativeChart.HoldKeys(16);
                chart.Plot.PerformMouseUp(new MouseEventArgs(MouseButtons.Right, 1, 5, 6, 0));
                NativeChart.HoldKeys();
                // The middle press is not forwarded, so the next event is the left button's Up.
                chart.Plot.PerformMouseDown(new MouseEventArgs(MouseButtons.Middle, 1, 5, 6, 0));
                chart.Plot.PerformMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 7, 8, 0));
                // An axis change arrives as Range with the axis index in Button, 0 for X and 1 for
                // Y, the minimum in A and the span in B; X keeps its span of 10.
                chart.Handlers.XAxis.Min = -5;
                chart.Handlers.YAxis.Span = 20;

                var received = chart.Received().Select(e => Tuple.Create(e.Kind, e.Button, e.Flags, e.X, e.Y, e.A, e.B)).ToArray();
                Assert.Equal(new[]
                {
                    Tuple.Create(ChartEvent.Scroll, 0, 0, 0, 0, 0.0, 0.0),
                    Tuple.Create(ChartEvent.Down, 1, 17, 3, 4, 0.0, 0.0),
                    Tuple.Create(ChartEvent.Up, 2, 16, 5, 6, 0.0, 0.0),
                    Tuple.Create(ChartEvent.Up, 1, 0, 7, 8, 0.0, 0.0),
                    Tuple.Create(ChartEvent.Range, 0, 0, 0, 0, -5.0, 10.0),
                    Tuple.Create(ChartEvent.Range, 1, 0, 0, 0, 0.0, 20.0),
                }, received);
            }
        }
    }

    public class ConversionTests
    {
        [Fact]
        public void ColorsConvertToAndFromColorRef()
        {
            // COLORREF keeps red in the low byte, then green and blue, so 0x00332211 gives red
            // 0x11, green 0x22, blue 0x33 with full alpha, and converts back unchanged.
            Color color = Module1.ToColor(0x00332211u);
            Assert.Equal(new byte[] { 255, 0x11, 0x22, 0x33 }, new[] { color.A, color.R, color.G, color.B });
            Assert.Equal(0x00332211u, Module1.ToColorRef(color));
        }

        [Fact]
        public unsafe void StylesAndAlignmentsConvert()
        {
            Assert.Equal(PlotPenStyle.None, Module1.ToPlotPenStyle(IPlot.LineStyle.LineStyleNone));
            Assert.Equal(PlotPenStyle.Solid, Module1.ToPlotPenStyle(IPlot.LineStyle.LineStyleSolid));
            // A dashed line maps to Dot and the dense interlaced brush to BackwardDiagonal.
            Assert.Equal(PlotPenStyle.Dot, Module1.ToPlotPenStyle(IPlot.LineStyle.LineStyleDashed));
            Assert.Equal(PlotBrushStyle.None, Module1.ToPlotBrushStyle(IStyleCallback.BrushStyle.BrushStyleNone));
            Assert.Equal(PlotBrushStyle.Solid, Module1.ToPlotBrushStyle(IStyleCallback.BrushStyle.BrushStyleSolid));
            Assert.Equal(PlotBrushStyle.BackwardDiagonal, Module1.ToPlotBrushStyle(IStyleCallback.BrushStyle.BrushStyleInterlacedDense));

            // Taking the loop counter's address needs unsafe code and feeds the raw values 0 to 3
            // to each converter; 0 and 3 give Center, while 1 and 2 give Near and Far horizontally
            // but Far and Near vertically.
            StringAlignment[] horizontal = new StringAlignment[4], vertical = new StringAlignment[4];
            for (int i = 0; i < 4; i++)
            {
                horizontal[i] = Module1.ToHorizontalAlignment((IChartLabel.EHorizontalAlignment*)&i);
                vertical[i] = Module1.ToVerticalAlignment((IChartLabel.EVerticalAlignment*)&i);
            }
            Assert.Equal(new[] { StringAlignment.Center, StringAlignment.Near, StringAlignment.Far, StringAlignment.Center }, horizontal);
            Assert.Equal(new[] { StringAlignment.Center, StringAlignment.Far, StringAlignment.Near, StringAlignment.Center }, vertical);
        }

        [Fact]
        public void FontFaceIsSwappedKeepingSizeAndStyle()
        {
            using (Font template = new Font("DejaVu Sans", 11f, FontStyle.Bold))
            using (Font font = Module1.CreateFont(template, "DejaVu Serif"))
            {
                Assert.Equal("DejaVu Serif", font.Name);
                Assert.Equal(11f, font.Size);
                Assert.Equal(FontStyle.Bold, font.Style);
            }
        }

        [Fact]
        public void FirstTickIsTheFirstMultipleOfTheIncrementInRange()
        {
            // The first argument is the increment and the second the start: 5 rounds up to 6, 4 is
            // kept, -5 rounds up to -4, and an increment of 0 returns the start.
            Assert.Equal(6.0, Module1.GetFirstTickValue(2.0, 5.0));
            Assert.Equal(4.0, Module1.GetFirstTickValue(2.0, 4.0));
            Assert.Equal(-4.0, Module1.GetFirstTickValue(2.0, -5.0));
            Assert.Equal(0.0, Module1.GetFirstTickValue(2.0, 0.0));
            Assert.Equal(3.3, Module1.GetFirstTickValue(0.0, 3.3));
        }

        [Fact]
        public void NearEqualityUsesTheEpsilon()
        {
            // The difference 0.05 is within 0.1, while 0.2 is not.
            Assert.True(Module1.AreNearlyEqual(1.0, 1.05, 0.1));
            Assert.False(Module1.AreNearlyEqual(1.0, 1.2, 0.1));
        }

        [Fact]
        public void LicenceKeyIsRegisteredAndStaysRefused()
        {
            // After activation a key is registered for Plot, yet Plot is still expected to be
            // reported as unlicensed.
            Module1.ActivateIOCompLicense();
            Assert.NotEmpty(IocompLicenseProvider.GetLicenseKeys(typeof(Plot)));
            Assert.False(IocompLicenseProvider.IsLicensed(typeof(Plot)));
        }
    }
}
