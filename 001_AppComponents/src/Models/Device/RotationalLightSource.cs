/*
 * Exposes whichever lamp the incoming stream currently supplies as one light source. Each non-null
 * lamp's state stream is mapped to RotationalLightSourceState with an availability level and the
 * lamp's unit name, and States follows only the newest lamp's stream. Commands go to the current
 * lamp, or complete at once as a no-op when there is none. Intensity writes are coalesced so that
 * only one runs at a time.
 */
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

using Xv.Device;

namespace AppComponents.Models.Device
{
    public sealed class RotationalLightSource: IRotationalLightSource
    {
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private readonly ReplaySubject<IObservable<RotationalLightSourceState>> _states = new ReplaySubject<IObservable<RotationalLightSourceState>>(1);
        private Int32? _cachedIntensity;
        private bool _isLampBusy;
        private readonly object _lock = new object();
        private IRotoLamp _model;
        private String _labelText;

        public RotationalLightSource(IObservable<IRotoLamp> rotoLamps)
        {
            if (rotoLamps == null)
                throw new ArgumentNullException("rotoLamps");

            // Switch drops the previous lamp's stream when a new one is pushed, and
            // Replay(1).AutoConnect hands late subscribers the last state, connecting on the first
            // subscription.
            States = _states.Switch().Replay(1).AutoConnect();
            _disposables.Add(rotoLamps.Subscribe(
                rotoLamp =>
                {
                    _model = rotoLamp;
                    // A null lamp pushes nothing into _states, so States keeps following the
                    // previous lamp's stream while IsAvailables reports false.
                    if (_model != null)
                    {
                        _labelText = _model.UnitName;
                        // Availability is checked in order. Interlock or Absent gives Unavailable;
                        // otherwise Supervisor, Locked or not inserted gives Readonly, so a Locked
                        // state on another drive type is Readonly. The lambda reads the _model
                        // field at emission time, not the lamp it was created for.
                        _states.OnNext(_model.States.Select(
                            s => new RotationalLightSourceState(
                                _model == null ?
                                    ModelAvailability.Unavailable :
                                    _model.DriveType == DriveType.Interlock || s.ActionState == ActionState.Absent ? ModelAvailability.Unavailable :
                                    _model.DriveType == DriveType.Supervisor || s.ActionState == ActionState.Locked || !s.Inserted ? ModelAvailability.Readonly :
                                        ModelAvailability.Modifiable,
                        s,
                                _labelText)));
                    }
            }));
            _disposables.Add(_states);
            IsAvailables = rotoLamps.Select(lamp => lamp != null);
        }

        public IObservable<Boolean> IsAvailables { get; private set; }        
        public IObservable<RotationalLightSourceState> States { get; }
        public void Dispose()
        {
            _disposables.Dispose();
        }

        public int StepSizeIndex { get; set; }
        
        public Task SwitchOnAsync(Boolean on)
        {
            // With no lamp this returns an already completed task and sends nothing.
            return _model?.SetOnOffAsync(on) ?? Task.CompletedTask;
        }

        public Task SetIntensity(int intensity)
        {
            lock (_lock)
            {
                // While a write is running, only the newest value is kept. For example, after 10
                // is sent, 20 and then 30 arrive; 30 is sent when 10 finishes and 20 is never
                // sent.
                if (_isLampBusy)
                {
                    _cachedIntensity = intensity;
                }
                else if (_model != null)
                {
                    SetIntensitySynced(intensity);
                }
            }

            // The returned task does not wait for the lamp.
            return Task.CompletedTask;
        }

        public Task SetModeAsync(int mode)
        {
            return _model?.SetModeAsync(mode) ?? Task.CompletedTask;
        }

        public Task SetRotationAsync(int rotation)
        {
            return _model?.SetRotationAsync(rotation) ?? Task.CompletedTask;
        }

        public Task SetAutoRotationAsync(AutoRotation autoRotation)
        {
            return _model?.SetAutoRotationAsync(autoRotation) ?? Task.CompletedTask;
        }

        private void SetIntensitySynced(int intensity)
        {
            _isLampBusy = true;
            // The continuation re-enters the lock and chains the cached value. A fault clears the
            // busy flag but leaves any cached value in place.
            _model.SetIntensityAsync(intensity).ContinueWith(
                t =>
                {
                    lock (_lock)
                    {
                        if (!t.IsFaulted && _cachedIntensity.HasValue)
                        {
                            var cached = _cachedIntensity.Value;
                            _cachedIntensity = null;
                            SetIntensitySynced(cached);
                        }
                        else
                        {
                            _isLampBusy = false;
                        }
                    }
                },
                TaskContinuationOptions.ExecuteSynchronously);
        }
    }
}
