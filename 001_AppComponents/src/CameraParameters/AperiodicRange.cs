/*
 * Wraps a range definition object and answers nearest, next and previous queries over TValue. The
 * constructor binds three delegates to the definition once, so each later lookup is a single
 * delegate call.
 */
using System;

namespace AppComponents.CameraParameters
{
	public class AperiodicRange<TValue> : Range<TValue>, IAperiodicRange<TValue>
		where TValue : struct
	{
		private readonly Func<TValue, TValue> _nearestFn;
		private readonly Func<TValue, TValue?> _nextFn;
		private readonly Func<TValue, TValue?> _previousFn;

		public AperiodicRange(object incomingDefinition) : base(incomingDefinition)
		{
			switch (incomingDefinition)
			{
				// Only a long-based aperiodic definition is handled. The casts through object
				// require TValue to be long at run time; otherwise they throw InvalidCastException
				// when a lookup runs.
				case Xv.ILongAperiodicRange range:
					_nearestFn = v => (TValue) (object) range.GetNearest((long) (object) v);
					_nextFn = v => (TValue?) (object) range.GetNext((long?) (object) v);
					_previousFn = v => (TValue?) (object) range.GetPrevious((long?) (object) v);

					break;

				// Any other definition type fails construction.
				default:
					throw new Exception($"Unsupported definition type '{incomingDefinition.GetType()}'.");
			}
		}

		public TValue GetNearest(TValue value)
		{
			return _nearestFn(value);
		}

		public TValue? GetNext(TValue value)
		{
			return _nextFn(value);
		}

		public TValue? GetPrevious(TValue value)
		{
			return _previousFn(value);
		}
	}
}
