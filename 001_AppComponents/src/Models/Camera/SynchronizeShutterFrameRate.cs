/*
 * Models the synchronized shutter frame rate: the parameter value with its range, the enable flag
 * and whether it exists, and the frame rate the active camera itself reports. For each camera
 * manager state, the camera's sampled state stream or an empty stream is pushed into _frameRates.
 * Switch makes CameraFrameRates follow only the most recent of these streams. Dispose ends the
 * manager subscription and disposes the subject.
 */
using AppComponents.CameraParameters;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Galsafen.Acquisition;

namespace AppComponents.Models.Camera
{
    public sealed class SynchronizeShutterFrameRate : ISynchronizeShutterFrameRate
    {
        private readonly ICameraParameterCollection _parameters;
        /// <summary>
        /// Holds the current per-camera frame rate stream. A buffer size of 1 lets late subscribers
        /// to CameraFrameRates start with the current camera.
        /// </summary>
        private readonly ReplaySubject<IObservable<int?>> _frameRates = new ReplaySubject<IObservable<int?>>(1);
        private readonly CompositeDisposable _disposables = new CompositeDisposable();

        public SynchronizeShutterFrameRate(ICameraParameterCollection parameters, ICameraManager cameraManager)
        {
            _parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));
            IsAvailables = _parameters.SyncShutterIsEnabled.IsExistings;
            Values = _parameters.SyncShutterFrameRate.Changes;
            IsEnables = _parameters.SyncShutterIsEnabled.Values;
            CameraFrameRates = _frameRates.Switch();
            _disposables.Add(cameraManager.States.Subscribe(s =>
            {
                if (s.ActiveCamera != null)
                {
                    // The frame rate of the camera.
                    var frameRate = s.ActiveCamera.States.Sample(TimeSpan.FromSeconds(1)).ObserveOnDispatcher().Select(state => state.SyncShutterFrameRate);
                    _frameRates.OnNext(frameRate);
                }
                else
                {
                    // No camera: Send an empty sequence.
                    _frameRates.OnNext(Observable.Empty<int?>());
                }
            }));

            // The subject is added after the manager subscription, so Dispose stops the
            // subscription before it disposes the subject.
            _disposables.Add(_frameRates);
        }

        public void Dispose()
        {
            _disposables.Dispose();
        }

        public IObservable<bool> IsEnables { get; }

        public IObservable<bool> IsAvailables { get; }

        public IObservable<(int, Range<int>)> Values { get; }

        public IObservable<int?> CameraFrameRates { get; }

        public Task SetSynchonizedShutterFrameRate(int frameRate)
        {
            return _parameters.SyncShutterFrameRate.SetAsync(frameRate);
        }
    }
}
