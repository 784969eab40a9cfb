/*
 * Declares the managed side of the native chart library and the helpers that convert its values
 * for the Iocomp plotting components. The extern methods pass chart, slider and line pointers
 * straight to native code, so callers own those pointers and must keep them valid for each call.
 * The static helpers translate colours, pen and brush styles and label alignments between the two
 * libraries. They also forward Iocomp axis range changes to the chart and compute the first axis
 * tick at or above a minimum.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Chart;
using Iocomp.Instrumentation.Plotting;
using Iocomp.Licensing;
using Iocomp.Types;

internal class Module1
{
	// the native chart (CChartCtrlImpl and its sliders and lines)
	internal const string Library = "chartctrl";

	/// <summary>
	/// The native side reads and writes both ChartColors blocks in place, so both pointers must
	/// stay valid for the whole call.
	/// </summary>
	[DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void cty(CChartCtrlImpl.ChartColors* target, CChartCtrlImpl.ChartColors* value);

	//! Mouse move at x, y.
	[DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void bfo(CChartCtrlImpl* chart, int flags, int x, int y);

	/// <summary>
	/// This is a second managed name bound to the same native entry point bfo, so calling it
	/// behaves exactly like calling bfo.
	/// </summary>
	[DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "bfo")]
	internal unsafe static extern void Shortcut_MouseMove(CChartCtrlImpl* chart, int flags, int x, int y);

	//! Mouse button (1 left, 2 right) down at x, y, with the key flags.
	[DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void bfn(CChartCtrlImpl* chart, int button, short keyFlags, int x, int y);

	/// <summary>
	/// This is a second managed name bound to the native entry bfn.
	/// </summary>
	[DllImport(Library, CallingConvention = CallingConvention.Cdecl, EntryPoint = "bfn")]
	internal unsafe static extern void Shortcut_MouseDown(CChartCtrlImpl* chart, int button, short keyFlags, int x, int y);

	[DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void bfp(CChartCtrlImpl* chart, int button, short keyFlags, int x, int y);

	//! The plot scrolled.
	[DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void beq(CChartCtrlImpl* chart);

	//! The range of an axis (0 x, 1 y) changed.
	[DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void ScaleRangeChanged(CChartCtrlImpl* chart, int axis, double min, double span);

	//! Resets a shared slider or line pointer.
	[DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void boc(boost.SliderPointer* slider);

	[DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void bno(boost.LinePointer* line);

	[DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void delete(void* p, ulong size);

	/// <summary>
	/// The flag is marshalled as a single byte (U1) rather than a four-byte Win32 BOOL, so the
	/// native parameter must be one byte wide.
	/// </summary>
	[DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void IChartSlider_SetValue(IChartSlider* slider, double value, [MarshalAs(UnmanagedType.U1)] bool click);

	[DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void IChartLine_SetPoints(IChartLine* line, double x1, double y1, double x2, double y2, [MarshalAs(UnmanagedType.U1)] bool click);

	/// <summary>
	/// The high bit of the returned short is set, making the value negative, while the key is down.
	/// The low bit holds the toggle state.
	/// </summary>
	[DllImport("user32", CallingConvention = CallingConvention.Winapi)]
	internal static extern short GetKeyState(int virtualKey);

	//! Hands a changed axis range to the native chart; other senders change nothing there.
	internal unsafe static void OnScaleRangeChanged(CChartCtrlImpl* chart, object sender, Iocomp.Classes.PropertyChangedEventArgs e)
	{
		Iocomp.Classes.PlotAxis axis = sender as Iocomp.Classes.PlotAxis;
		if (axis != null)
		{
			// The Y axis is sent as index 1 and every other PlotAxis as 0. The native call gets
			// the minimum and the span, not the maximum.
			ScaleRangeChanged(chart, axis is Iocomp.Classes.PlotYAxis ? 1 : 0, axis.Min, axis.Span);
		}
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool AreNearlyEqual(double left, double right, double epsilon)
	{
		int result;
		// The comparison is strict, so a difference exactly equal to epsilon gives false, and so
		// does any NaN. For example, 1.0 and 1.05 with epsilon 0.1 give true.
		if (Math.Abs(left - right) < epsilon)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	internal static Color ToColor(uint color)
	{
		// The value is read in COLORREF layout 0x00BBGGRR. For 0x00FF8040 this gives R=0x40,
		// G=0x80, B=0xFF, and the resulting alpha is always 255.
		return Color.FromArgb((int)(byte)color, (int)(byte)((ushort)color >> 8), (int)(byte)(color >> 16));
	}

	internal static uint ToColorRef(Color color)
	{
		// ColorTranslator.ToWin32 packs the colour back into the same COLORREF layout and drops
		// alpha.
		return (uint)ColorTranslator.ToWin32(color);
	}

	internal static PlotPenStyle ToPlotPenStyle(IPlot.LineStyle style)
	{
		if (style == IPlot.LineStyle.LineStyleNone)
		{
			return PlotPenStyle.None;
		}
		if (style == IPlot.LineStyle.LineStyleSolid)
		{
			return PlotPenStyle.Solid;
		}
		PlotPenStyle result;
		// Only the dashed style has a match, mapped to Dot. Any other value falls back to None.
		if (style != IPlot.LineStyle.LineStyleDashed)
		{
			result = PlotPenStyle.None;
		}
		else
		{
			result = PlotPenStyle.Dot;
		}
		return result;
	}

	internal static PlotBrushStyle ToPlotBrushStyle(IStyleCallback.BrushStyle style)
	{
		if (style == IStyleCallback.BrushStyle.BrushStyleNone)
		{
			return PlotBrushStyle.None;
		}
		if (style == IStyleCallback.BrushStyle.BrushStyleSolid)
		{
			return PlotBrushStyle.Solid;
		}
		PlotBrushStyle result;
		// Only the dense interlaced style maps to a hatch, BackwardDiagonal. Unknown values become
		// None.
		if (style != IStyleCallback.BrushStyle.BrushStyleInterlacedDense)
		{
			result = PlotBrushStyle.None;
		}
		else
		{
			result = PlotBrushStyle.BackwardDiagonal;
		}
		return result;
	}

	internal unsafe static StringAlignment ToHorizontalAlignment(IChartLabel.EHorizontalAlignment* horizontalAlignment)
	{
		// The enum is read as a 32-bit int through the pointer. Values 0 and 1 map to Center and
		// Near, 2 maps to Far, and anything else maps to Center.
		int num = *(int*)horizontalAlignment;
		switch (num)
		{
		case 0:
			return StringAlignment.Center;
		case 1:
			return StringAlignment.Near;
		}
		StringAlignment result;
		if (num == 2)
		{
			result = StringAlignment.Far;
		}
		else
		{
			result = StringAlignment.Center;
		}
		return result;
	}

	internal unsafe static StringAlignment ToVerticalAlignment(IChartLabel.EVerticalAlignment* verticalAlignment)
	{
		// Vertically, 1 maps to Far and 2 maps to Near, the reverse of the horizontal order. Other
		// values map to Center.
		int num = *(int*)verticalAlignment;
		switch (num)
		{
		case 0:
			return StringAlignment.Center;
		case 1:
			return StringAlignment.Far;
		}
		StringAlignment result;
		if (num == 2)
		{
			result = StringAlignment.Near;
		}
		else
		{
			result = StringAlignment.Center;
		}
		return result;
	}

	internal static Font CreateFont(Font fontTemplate, string fontName)
	{
		// Only the family changes; size and style come from the template, which must not be null.
		return new Font(fontName, fontTemplate.Size, fontTemplate.Style);
	}

	internal static void ActivateIOCompLicense()
	{
		string key = "{IOCOMP-LICENSE-KEY-PLACEHOLDER}";
		// Registers the key with the Iocomp license provider for the Plot type.
		IocompLicenseProvider.AddLicenseKey(typeof(Plot), key);
	}

	internal static double GetFirstTickValue(double dTickIncrement, double dMinValue)
	{
		double result = dMinValue;
		// A zero increment returns dMinValue unchanged, which avoids a division by zero.
		if (dTickIncrement != 0.0)
		{
			if (dMinValue == 0.0)
			{
				result = 0.0;
			}
			else if (dMinValue > 0.0)
			{
				// Truncating the quotient and stepping up once gives the first multiple at or
				// above the minimum. For increment 0.25 and minimum 1.1, 4.4 becomes 4, and 1.0
				// then rises to 1.25.
				result = (int)(dMinValue / dTickIncrement) * dTickIncrement;
				if (result < dMinValue)
				{
					result += dTickIncrement;
				}
			}
			else
			{
				// Truncation goes toward zero, so a negative minimum already lands at or above it.
				// For minimum -1.1 and increment 0.25, -4.4 becomes -4, so the result is -1.0 with
				// no step.
				result = (int)(dMinValue / dTickIncrement) * dTickIncrement;
				if (result < dMinValue)
				{
					result += dTickIncrement;
				}
			}
		}
		return result;
	}
}
