/*
 * Adapts a stream of device lamps, which can change or become null, into one LampState stream plus
 * intensity and on/off commands. Each new lamp replaces the inner state stream through the replay
 * subject and Switch, so States follows only the current lamp. Intensities are published as
 * concrete levels but written as register indexes, so the latest level list is kept for the
 * reverse lookup. Intensity writes are serialized: while one write runs, only the newest request
 * is kept and sent when it finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public sealed class Lamp<T> : ILamp
         where T : class
    {
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private readonly ReplaySubject<IObservable<LampState>> _states = new ReplaySubject<IObservable<LampState>>(1);

        // Intensity levels of the last known lamp state, used to translate between the concrete value
        // (published via IObservable<LampState>) and the register index (required by the device).
        private IList<double> _intensities;
        /// <summary>
        /// Serializes SetIntensityAsync with the completion continuation in SetIntensity; both read
        /// and change _isLampBusy and _cachedIntensityIndex.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Newest index requested while a write was running. Each new request overwrites an earlier
        /// pending one.
        /// </summary>
        private int? _cachedIntensityIndex;

        /// <summary>
        /// True from the start of a device intensity write until a write ends with nothing pending,
        /// or fails.
        /// </summary>
        private bool _isLampBusy;

        private Xv.Device.ILamp _model;

        public Lamp(IObservable<Xv.Device.ILamp> lamps)
        {
            if (lamps == null)
            {
                throw new ArgumentNullException(nameof(lamps));
            }

            States = _states.Switch();
            _disposables.Add(lamps.Subscribe(lamp =>
            {
                _model = lamp;
                if (_model != null)
                {
                   _states.OnNext(_model.States.Select(s =>
                   {
                       // Refreshed on every lamp state, so SetIntensityAsync maps values against
                       // the current level list. It is null when the state has no intensity.
                       _intensities = s.Intensity?.Definition.Select(intensityIndex => intensityIndex.Value).ToList();
                       // Serial synchronous drives or a not-available action give Unavailable;
                       // FPGA drives or a read-only action give Readonly; anything else gives
                       // Modifiable. The intensity is the level at the reported index, or 0 when
                       // the index is out of range. For example, levels [0, 50, 100] with index 2
                       // give 100, and the unit is "%" because the last level is exactly 100.
                       return new LampState(
                            _model == null || _model.DriveType == DriveType.SerialSynchronous || s.ActionState == ActionState.NotAvailable
                                 ? ModelAvailability.Unavailable
                                 : _model.DriveType == DriveType.Fpga || s.ActionState == ActionState.ReadOnly
                                     ? ModelAvailability.Readonly
                                     : ModelAvailability.Modifiable
                       , _intensities?.Count > 0
                       , _intensities
                       , _intensities?.Count > s.Intensity?.Value
                           ? _intensities.ElementAt(s.Intensity.Value)
                           : .0
                       , s.On != null
                       , s.On ?? false
                       , minimum: 0
                       , maximum: 0
                       , _intensities?.Count > 0 && _intensities[_intensities.Count() - 1] == 100 ? "%" : ""
                       , labelText: _model?.UnitName);
                   }));
                }
                else
                {
                    _intensities = null;
                    // With no lamp, the level list is cleared so SetIntensityAsync ignores
                    // requests, and a fixed unavailable state is published.
                    _states.OnNext(Observable.Return(new LampState(ModelAvailability.Unavailable, false, null, 0, false, false, 0, 0, "")));
                }
            }));

            _disposables.Add(_states);
            // This is a separate projection of the source, so each subscriber to IsAvailables
            // subscribes to lamps on its own.
            IsAvailables = lamps.Select(lamp => lamp != null);
        }

        public void Dispose()
        {
            _disposables.Dispose();
        }

        public IObservable<bool> IsAvailables { get; private set; }

        public IObservable<LampState> States { get; }

        public Task SetIntensityAsync(double intensity)
        {
            var intensityIndex = -1;
            lock (_lock)
            {
                if (_intensities != null)
                {
                    // Convert the concrete value back into a register index.
                    intensityIndex = _intensities.IndexOf(intensity);
                    // IndexOf uses exact double equality, so only a value that exactly matches a
                    // published level is sent. Any other value is dropped without notice.
                    if (intensityIndex >= 0)
                    {
                        if (_isLampBusy)
                        {
                            // Lamp is busy. Just remember the request.
                            _cachedIntensityIndex = intensityIndex;
                        }
                        else
                        {
                            // The lamp is not busy, so the write starts now. The returned task
                            // completes after the device write and its continuation.
                            return SetIntensity(intensityIndex);
                        }
                    }
                }
            }

            // An unknown value, a missing level list or a deferred request all return a completed
            // task, so callers cannot await a deferred write.
            return Task.CompletedTask;
        }

        public Task SetOnAsync(bool on)
        {
            // When there is no current lamp, nothing is sent.
            return _model?.SetOnOffAsync(on) ?? Task.CompletedTask;
        }

        private Task SetIntensity(int index)
        {
            // Runs under _lock: first from SetIntensityAsync, and again from inside the
            // continuation while it holds the lock for a pending index.
            _isLampBusy = true;
            return _model.SetIntensityAsync(index).ContinueWith(t =>
            {
                lock (_lock)
                {
                    // After a successful write with an index pending, the chain sends that index
                    // and keeps the busy flag set. For example, requests for 1, 2 and 3 in quick
                    // succession send 1 and then only 3. After a failed write the flag is cleared
                    // and the pending index is not sent.
                    if (!t.IsFaulted && _cachedIntensityIndex.HasValue)
                    {
                        // If a value was requested in the meantime, send it now.
                        var i = _cachedIntensityIndex.Value;
                        _cachedIntensityIndex = null;
                        SetIntensity(i);
                    }
                    else
                    {
                        _isLampBusy = false;
                    }
                }
            }, TaskContinuationOptions.ExecuteSynchronously);
        }
    }
}
