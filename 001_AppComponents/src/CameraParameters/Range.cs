/*
 * Describes a setting's allowed span by a minimum and a maximum, optionally with a step, as
 * objects that cannot be changed and that compare by content. SteppedRange reuses the base
 * comparison and hash for the bounds and adds the step on top, so two stepped ranges are equal
 * only when all three values match.
 */
using System.Collections.Generic;

namespace AppComponents.CameraParameters {

    public class Range<TValue> : IRange<TValue> where TValue : struct {
        public Range(TValue min, TValue max) {
            Max = max;
            Min = min;
        }

        public Range(object definition)
            : this(Read(definition, "Minimum"), Read(definition, "Maximum")) {
        }

        protected static TValue Read(object definition, string name) {
            return (TValue)System.Convert.ChangeType(definition.GetType().GetProperty(name).GetValue(definition), typeof(TValue));
        }

        public TValue Max { get; }
        public TValue Min { get; }

        public override bool Equals(object obj) {
            Range<TValue> range = obj as Range<TValue>;
            return range != null &&
                   EqualityComparer<TValue>.Default.Equals(Max, range.Max) &&
                   EqualityComparer<TValue>.Default.Equals(Min, range.Min);
        }

        /// <summary>
        /// Mixes in Max first and then Min, so a range and the same range with its bounds swapped
        /// usually hash differently.
        /// </summary>
        public override int GetHashCode() {
            int hashCode = 2105617304;
            hashCode = hashCode * -1521134295 + EqualityComparer<TValue>.Default.GetHashCode(Max);
            hashCode = hashCode * -1521134295 + EqualityComparer<TValue>.Default.GetHashCode(Min);
            return hashCode;
        }

        public static bool operator ==(Range<TValue> range1, Range<TValue> range2) {
            // The default comparer treats two nulls as equal and a single null as unequal, and
            // otherwise defers to Equals.
            return EqualityComparer<Range<TValue>>.Default.Equals(range1, range2);
        }

        public static bool operator !=(Range<TValue> range1, Range<TValue> range2) {
            return !(range1 == range2);
        }
    }

    public class SteppedRange<TValue> :  Range<TValue>, ISteppedRange<TValue> where TValue : struct {
        public SteppedRange(TValue min, TValue max, TValue stepping) : base(min, max) {
            Stepping = stepping;
        }

        public SteppedRange(object definition)
            : this(Read(definition, "Minimum"), Read(definition, "Maximum"), Read(definition, "Stepping")) {
        }

        public TValue Stepping { get; }

        public override bool Equals(object obj) {
            SteppedRange<TValue> srange = obj as SteppedRange<TValue>;
            // The srange null check guards the Stepping read below: a plain Range with the same
            // bounds passes base.Equals but fails here.
            return srange != null &&
                   base.Equals(obj) &&
                   EqualityComparer<TValue>.Default.Equals(Stepping, srange.Stepping);
        }

        public override int GetHashCode() {
            int hashCode = 987114601;
            // Starting from the base hash means ranges with equal bounds hash alike before the
            // step is mixed in.
            hashCode = hashCode * -1521134295 + base.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<TValue>.Default.GetHashCode(Stepping);
            return hashCode;
        }
        public static bool operator ==(SteppedRange<TValue> range1, SteppedRange<TValue> range2) {
            return EqualityComparer<SteppedRange<TValue>>.Default.Equals(range1, range2);
        }

        public static bool operator !=(SteppedRange<TValue> range1, SteppedRange<TValue> range2) {
            return !(range1 == range2);
        }
    }
}
