/*
 * Exposes the camera's PrimeDespeckleIsEnabled and PrimeEnhanceIsEnabled parameters as one
 * availability stream and one combined state stream, and writes each flag through that parameter's
 * SetAsync; the streams subscribe to their sources anew for each subscriber rather than being
 * shared.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using AppComponents.CameraParameters;
using AppComponents.Models.Camera;
using AppComponents.Util;
using Galsafen.Acquisition;

namespace AppComponents.Models.Camera.Specific
{
    /// <summary>
    /// Pairs the despeckle and enhance flags; the fields are public and writable.
    /// </summary>
    public struct PhotometricsPrimeState
    {
        public PhotometricsPrimeState(bool isDespeckle, bool isEnhance)
        {
            IsDespeckleEnabled = isDespeckle;
            IsEnhanceEnabled = isEnhance;
        }

        public bool IsDespeckleEnabled;
        public bool IsEnhanceEnabled;
    }

    public sealed class PhotometricsPrime : IPhotometricsPrime
    {
        public PhotometricsPrime(ICameraParameterCollection parameters)
        {
            _parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));
            // Available when either parameter exists; like States below, nothing is emitted until
            // both inputs have produced a value.
            IsAvailables = Observable.CombineLatest(_parameters.PrimeDespeckleIsEnabled.IsExistings, _parameters.PrimeEnhanceIsEnabled.IsExistings, (a, b) => a || b);
            // Pairs the latest values, so a change to either flag emits a new state carrying both.
            States = Observable.CombineLatest(
                _parameters.PrimeDespeckleIsEnabled.Values,
                _parameters.PrimeEnhanceIsEnabled.Values,
                (a, b) => new PhotometricsPrimeState(a, b));
        }

        public IObservable<bool> IsAvailables { get; }

        public IObservable<PhotometricsPrimeState> States { get; }

        public Task SetPrimeDespeckleIsEnabled(bool isEnabled) => _parameters.PrimeDespeckleIsEnabled.SetAsync(isEnabled);

        public Task SetPrimeEnhanceIsEnabled(bool isEnabled) => _parameters.PrimeEnhanceIsEnabled.SetAsync(isEnabled);

        private readonly ICameraParameterCollection _parameters;
    }
}
