// Stand-in for the host application: the value and parameter types its states carry.
using System;
using System.Collections.Generic;
using System.Linq;
using Galsafen.Acquisition;
using Xv;
using Xv.Device;

namespace Host
{
	public sealed class Parameter<TValue, TDefinition> : IParameter<TValue, TDefinition>, IValue<TValue>
	{
		public Parameter(TValue value, TDefinition definition)
		{
			Value = value;
			Definition = definition;
		}

		public TValue Value { get; }
		public TDefinition Definition { get; }

		public Parameter<TValue, TDefinition> With(TValue value) => new Parameter<TValue, TDefinition>(value, Definition);
	}

	public sealed class RangeDefinition<T> : IRangeDefinition<T>, ISteppedRangeDefinition<T>
	{
		public RangeDefinition(T minimum, T maximum, T stepping = default)
		{
			Minimum = minimum;
			Maximum = maximum;
			Stepping = stepping;
		}

		public T Minimum { get; }
		public T Maximum { get; }
		public T Stepping { get; }
	}

	/// <summary>A double within a range; also the micrometre parameters of the z-stack definitions.</summary>
	public sealed class DoubleRange : IDoubleRange, IMicroMeterRangeParameterType, IOptionalMicroMeterRangeParameterType
	{
		public DoubleRange(double value, double minimum, double maximum)
		{
			Value = value;
			Definition = new RangeDefinition<double>(minimum, maximum);
		}

		public double Value { get; }
		public IRangeDefinition<double> Definition { get; }

		public DoubleRange With(double value) => new DoubleRange(value, Definition.Minimum, Definition.Maximum);
	}

	public sealed class Layers : ILayersParameterType
	{
		public Layers(int value, int minimum, int maximum)
		{
			Value = value;
			Definition = new RangeDefinition<int>(minimum, maximum);
		}

		public int Value { get; }
		public IRangeDefinition<int> Definition { get; }
	}

	public sealed class DoubleUnit : IDoubleUnit
	{
		public DoubleUnit(double value) => Value = value;

		public double Value { get; }

		public static IReadOnlyList<IDoubleUnit> List(params double[] values) => values.Select(v => (IDoubleUnit)new DoubleUnit(v)).ToList();
	}

	/// <summary>The long values a camera offers, in ascending order.</summary>
	public sealed class LongAperiodicRange : ILongAperiodicRange
	{
		private readonly long[] _values;

		public LongAperiodicRange(params long[] values) => _values = values.OrderBy(v => v).ToArray();

		public long Minimum => _values[0];
		public long Maximum => _values[_values.Length - 1];
		public long GetNearest(long value) => _values.OrderBy(v => System.Math.Abs(v - value)).First();
		public long? GetNext(long? value) => value == null ? Minimum : _values.Where(v => v > value).Cast<long?>().FirstOrDefault();
		public long? GetPrevious(long? value) => value == null ? Maximum : _values.Where(v => v < value).Cast<long?>().LastOrDefault();
	}
}
