/*
 * Fixed unit sequences for duration, length and speed, each listed from its first unit down to the
 * nano unit, e.g. Second, Millisecond, Microsecond, Nanosecond; typed as Enum so different unit
 * enums share one list type.
 */
using System;
using System.Collections.Generic;
using UnitsNet.Units;

namespace AppComponents.Util
{
	public static class ScalingOrder
	{
		public static IReadOnlyList<Enum> Second = new List<Enum>() { DurationUnit.Second, DurationUnit.Millisecond, DurationUnit.Microsecond, DurationUnit.Nanosecond};
		public static IReadOnlyList<Enum> Meter = new List<Enum>() { LengthUnit.Kilometer, LengthUnit.Meter, LengthUnit.Centimeter, LengthUnit.Millimeter, LengthUnit.Micrometer, LengthUnit.Nanometer};
		public static IReadOnlyList<Enum> Speed = new List<Enum>() { SpeedUnit.KilometerPerHour, SpeedUnit.MeterPerSecond, SpeedUnit.CentimeterPerSecond, SpeedUnit.MillimeterPerSecond, SpeedUnit.MicrometerPerSecond, SpeedUnit.NanometerPerSecond};
	}
}
