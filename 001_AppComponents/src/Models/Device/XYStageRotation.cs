/*
 * Publishes the rotation range of whichever XY stage arrived last, emitting a single null when
 * there is no stage. Each stage's state stream is reduced to its Rotation and filtered with
 * DoubleRangeComparer so only changes in value or bounds pass; Switch over a one-item replay
 * subject follows the newest stage.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Xv.Device;

namespace AppComponents.Models.Device
{
    /// <summary>
    /// Model class providing details of the <see cref="IXYStageRotation"/>.
    /// </summary>
    public sealed class XYStageRotation : IXYStageRotation, IDisposable
    {
        /// <summary>
        /// Shared single-value stream of null, published whenever the stage is null.
        /// </summary>
        private static readonly IObservable<IDoubleRange> s_default = Observable.Return((IDoubleRange)null);
        private readonly IDisposable _subscription;
        private readonly ReplaySubject<IObservable<IDoubleRange>> _states =
            new ReplaySubject<IObservable<IDoubleRange>>(1);
        private readonly DoubleRangeComparer _comparer = new DoubleRangeComparer();

        /// <summary>
        /// Initializes a new instance of the <see cref="XYStageRotation"/>.
        /// </summary>
        /// <param name="xyStage">The <see cref="IXYStage"/>.</param>
        public XYStageRotation(IObservable<IXYStage> xyStage)
        {
            if (xyStage == null) throw new ArgumentNullException(nameof(xyStage));
            States = _states.Switch();
            _subscription = xyStage.Subscribe(stage =>
            {
                if (stage == null)
                {
                    _states.OnNext(s_default);
                }
                else
                {
                    // Comparer-based filtering suppresses a new IDoubleRange object whose value,
                    // minimum and maximum match the previous one.
                    _states.OnNext(stage.States
                        .Select(state => state.Rotation).DistinctUntilChanged(_comparer));
                }
            });
        }
        
        /// <inheritdoc />
        public IObservable<IDoubleRange> States { get; }

        /// <inheritdoc />
        public void Dispose()
        {
            _subscription.Dispose();
        }
    }

    internal class DoubleRangeComparer : IEqualityComparer<IDoubleRange>
    {
        public bool Equals(IDoubleRange x, IDoubleRange y)
        {
            // Two nulls are equal and null never equals a non-null range, so a stage losing its
            // rotation still produces an update.
            if (x == null && y == null)
                return true;
            if (x == null || y == null)
                return false;
            return x.Value == y.Value && x.Definition.Maximum == y.Definition.Maximum &&
                   x.Definition.Minimum == y.Definition.Minimum;
        }

        public int GetHashCode(IDoubleRange obj)
        {
            // The hash XORs the three compared fields, consistent with Equals; null hashes to 0.
            return obj == null ? 0 : obj.Value.GetHashCode() ^ obj.Definition.Maximum.GetHashCode() ^
                                     obj.Definition.Minimum.GetHashCode();
        }
    }
}
