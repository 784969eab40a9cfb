/*
 * Holds a camera setting's allowed values as an ordered list that cannot be changed, optionally
 * with a piece of information for each value, and gives both forms content-based equality. The
 * two-argument class passes the first tuple items to the base list and keeps the full pairs
 * separately, so Values and Infos share one order. Equality and hashing both follow element order,
 * so the same values listed in a different order compare unequal.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AppComponents.CameraParameters {
    /// <summary>
    /// Descriptions of discrete parameter values for cameras.
    /// Some values relate to camera commands some hold only information.
    /// </summary>
    /// <typeparam name="TValue">Type of the command value. Should be "simple".</typeparam>
    public class Discrete<TValue> : IDiscrete<TValue> {
        /// <summary>
        /// ToList copies the sequence once, so later changes to the source never reach Values; a
        /// null sequence throws.
        /// </summary>
        public Discrete(IEnumerable<TValue> values) {
            Values = values.ToList();
        }

        public IReadOnlyList<TValue> Values { get; }

        public override bool Equals(object obj) {
            Discrete<TValue> discrete = obj as Discrete<TValue>;
            return discrete != null && Values.SequenceEqual(discrete.Values);
        }

        public override int GetHashCode() {
            // Folds each element into a fixed seed, multiplying by 31 before adding, so order
            // counts: [1,2] and [2,1] hash differently, and an empty list hashes to the seed
            // itself.
            return Values.Aggregate(1291433875, (r, v) => r * 31 + EqualityComparer<TValue>.Default.GetHashCode(v));
        }

        public static bool operator ==(Discrete<TValue> discrete1, Discrete<TValue> discrete2) {
            // The default comparer returns true for two nulls and false when only one is null, and
            // otherwise calls Equals.
            return EqualityComparer<Discrete<TValue>>.Default.Equals(discrete1, discrete2);
        }

        public static bool operator !=(Discrete<TValue> discrete1, Discrete<TValue> discrete2) {
            return !(discrete1 == discrete2);
        }
    }

    public class Discrete<TValue, TInfo> : Discrete<TValue>, IDiscrete<TValue, TInfo> {
        public Discrete(IReadOnlyList<Tuple<TValue, TInfo>> tuples) : base(tuples.Select(t => t.Item1)) {
            Infos = tuples.Select(t => (t.Item1, t.Item2)).ToList();
        }

        public IReadOnlyList<(TValue Value, TInfo Info)> Infos { get; }

        public override bool Equals(object obj) {
            Discrete<TValue, TInfo> discrete = obj as Discrete<TValue, TInfo>;
            // Comparing the pairs also compares the values, so Values needs no separate check.
            return discrete != null && Infos.SequenceEqual(discrete.Infos);
        }

        public override int GetHashCode() {
            int hashCode = -70292488;
            hashCode = hashCode * -1521134295 + base.GetHashCode();
            // The pair hash uses the same multiply-by-31 fold as the base, with a seed of zero.
            hashCode = hashCode * -1521134295 + Infos.Aggregate(0, (r, i) => r * 31 + EqualityComparer<(TValue value, TInfo info)>.Default.GetHashCode(i));
            return hashCode;
        }

        public static bool operator ==(Discrete<TValue, TInfo> discrete1, Discrete<TValue, TInfo> discrete2) {
            return EqualityComparer<Discrete<TValue, TInfo>>.Default.Equals(discrete1, discrete2);
        }

        public static bool operator !=(Discrete<TValue, TInfo> discrete1, Discrete<TValue, TInfo> discrete2) {
            return !(discrete1 == discrete2);
        }
    }
}
