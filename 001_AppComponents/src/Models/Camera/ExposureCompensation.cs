/*
 * Turns the exposure time compensation parameter and the automatic and locked exposure flags into
 * ExposureCompensationState updates, and writes selections back by position. The constructor
 * combines four parameter streams. Each combined update recomputes availability, the selected
 * position, the highest position and the label, and caches the option list in _infos.
 * SetExposureCompensation reads that cache, so it has no effect until an update has arrived while
 * the parameter exists. Dispose ends the combined subscription.
 */
using AppComponents.CameraParameters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace AppComponents.Models.Camera
{
    public sealed class ExposureCompensation : IExposureCompensation
    {
        private readonly ICameraParameterCollection _parameters;
        private readonly IDisposable _subscription;

        /// <summary>
        /// Option pairs of raw value and label from the latest update. Null before the first update
        /// and while the parameter does not exist.
        /// </summary>
        private IReadOnlyList<(int, string)> _infos;

        /// <summary>
        /// Starts with an unavailable default, so subscribers get a value before all four source
        /// streams have emitted.
        /// </summary>
        private readonly BehaviorSubject<ExposureCompensationState> _states = new BehaviorSubject<ExposureCompensationState>(_default);

        public ExposureCompensation(ICameraParameterCollection parameters)
        {
            _parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));
            _subscription = _parameters.ExposureTimeCompensation.IsExistings.CombineLatest(_parameters.ExposureTimeCompensation.Changes, _parameters.ExposureTimeIsAutomatic.Values, _parameters.ExposureTimeIsLocked.Values,
                (isExisting, change, isAutomatic, isLocked) => (isExisting, change, isAutomatic, isLocked)).Subscribe(combined =>
            {
                // Position of the current value among the option values, or -1 when it is not in
                // the list.
                var index = combined.change.Item2.Values.ToList().IndexOf(combined.change.Item1);
                var isAvailable = combined.isExisting && combined.isAutomatic;
                var isWritable = !combined.isLocked;
                var availability = !isAvailable
                        ? ModelAvailability.Unavailable
                        : isWritable
                            ? ModelAvailability.Modifiable
                            : ModelAvailability.Readonly;
                // For example, 5 options give a maximum of 4; an empty list gives 0, not -1.
                var maximum = Math.Max(0, combined.change.Item2.Values.Count() - 1);
                _infos = combined.isExisting
                    ? combined.change.Item2.Infos
                    : null;
                // The label comes from _infos at the same position where the value was found in
                // Values. There is no label when the value was not found.
                _states.OnNext(new ExposureCompensationState(availability, index, maximum, index >= 0 ? _infos?[index].Item2 : null));
            });
        }

        public IObservable<ExposureCompensationState> States => _states;

        public void Dispose()
        {
            _subscription.Dispose();
        }

        public Task SetExposureCompensation(int value)
        {
            // A position out of range, or a missing option list, is ignored and a completed task
            // is returned.
            if (value >= 0 && value < (_infos?.Count ?? 0))
            {
                return _parameters.ExposureTimeCompensation.SetAsync(_infos[value].Item1);
            }

            return Task.CompletedTask;
        }

        private static readonly ExposureCompensationState _default = new ExposureCompensationState(ModelAvailability.Unavailable, 0, 0, "");
    }
}
