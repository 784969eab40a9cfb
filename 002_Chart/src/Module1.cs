using System;
using System.Drawing;
using Chart;
using Iocomp.Instrumentation.Plotting;
using Iocomp.Licensing;
using Iocomp.Types;

internal class Module1
{
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool AreNearlyEqual(double left, double right, double epsilon)
	{
		int result;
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
		return Color.FromArgb((int)(byte)color, (int)(byte)((ushort)color >> 8), (int)(byte)(color >> 16));
	}

	internal static uint ToColorRef(Color color)
	{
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
			return PlotBrushStyle.None;
		}
		PlotBrushStyle result;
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
		return new Font(fontName, fontTemplate.Size, fontTemplate.Style);
	}

	internal static void ActivateIOCompLicense()
	{
		string key = "{IOCOMP-LICENSE-KEY-PLACEHOLDER}";
		IocompLicenseProvider.AddLicenseKey(typeof(Plot), key);
	}

	internal static double GetFirstTickValue(double dTickIncrement, double dMinValue)
	{
		double result = dMinValue;
		if (dTickIncrement != 0.0)
		{
			if (dMinValue == 0.0)
			{
				result = 0.0;
			}
			else if (dMinValue > 0.0)
			{
				result = (int)(dMinValue / dTickIncrement) * dTickIncrement;
				if (result < dMinValue)
				{
					result += dTickIncrement;
				}
			}
			else
			{
				result = (int)(dMinValue / dTickIncrement) * dTickIncrement;
				if (result > dMinValue)
				{
					result -= dTickIncrement;
				}
			}
		}
		return result;
	}
}
