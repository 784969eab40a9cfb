/*
 * Projects the auto exposure target value parameter and the automatic and locked exposure flags
 * into ExposureTargetValueState updates, and forwards writes to the parameter. Once all four
 * streams have emitted, any change republishes availability with the parameter's current value and
 * its minimum and maximum. Dispose stops that combined subscription.
 */
using AppComponents.CameraParameters;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace AppComponents.Models.Camera
{
    public sealed class ExposureTargetValue : IExposureTargetValue
    {
        private readonly ICameraParameterCollection _parameters;
        private readonly IDisposable _subscription;

        /// <summary>
        /// Subscribers see this unavailable default with a zero range until all four source streams
        /// have produced a value.
        /// </summary>
        private readonly BehaviorSubject<ExposureTargetValueState> _states = new BehaviorSubject<ExposureTargetValueState>(_default);

        public ExposureTargetValue(ICameraParameterCollection parameters)
        {
            _parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));
            _subscription = _parameters.AutoExposureTargetValue.IsExistings.CombineLatest(_parameters.AutoExposureTargetValue.Changes, _parameters.ExposureTimeIsAutomatic.Values, _parameters.ExposureTimeIsLocked.Values,
                (isExisting, change, isAutomatic, isLocked) =>
                (isExisting, change, isAutomatic, isLocked)).Subscribe(combined =>
                {
                    // The value is usable only while the parameter exists and exposure time is
                    // automatic. The lock only decides between modifiable and read-only.
                    var isAvailable = combined.isExisting && combined.isAutomatic;
                    var isWritable = !combined.isLocked;
                    var availability = !isAvailable
                        ? ModelAvailability.Unavailable
                        : isWritable
                            ? ModelAvailability.Modifiable
                            : ModelAvailability.Readonly;

                    _states.OnNext(new ExposureTargetValueState(availability, combined.change.Item2.Max, combined.change.Item2.Min, combined.change.Item1));
                });
        }

        public IObservable<ExposureTargetValueState> States => _states;

        public void Dispose()
        {
            _subscription.Dispose();
        }

        public Task SetExposureTargetValue(int value)
        {
            // The value is passed on as is; nothing here checks it against the range or the
            // availability.
            return _parameters.AutoExposureTargetValue.SetAsync(value);
        }

        private static readonly ExposureTargetValueState _default = new ExposureTargetValueState(ModelAvailability.Unavailable, 0, 0, 0);
    }
}
