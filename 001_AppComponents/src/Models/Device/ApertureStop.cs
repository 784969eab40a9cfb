using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Xv;
using Xv.Device;

namespace AppComponents.Models.Device
{
    /// <summary>
    /// Represents an aperturestop, which controls the amount of light on the camera sensor.
    /// </summary>
    /// <typeparam name="T">The type.</typeparam>
    public class ApertureStop<T> : IApertureStop, IDisposable
        where T : class
    {
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private readonly ReplaySubject<IObservable<ApertureStopState>> _states = new ReplaySubject<IObservable<ApertureStopState>>(1);
        private readonly object _lock = new object();
        private Xv.Device.IApertureStop _model;
        private bool _isBusy;
        private int? _cachedPosition;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApertureStop{T}"/> class.
        /// </summary>
        /// <param name="aperturestops">The aperturestops.</param>
        /// <exception cref="ArgumentNullException">aperturestops</exception>
        public ApertureStop(IObservable<Xv.Device.IApertureStop> aperturestops)
        {
            if (aperturestops == null)
            {
                throw new ArgumentNullException(nameof(aperturestops));
            }

            States = _states.Switch();
            _disposables.Add(aperturestops.Subscribe((Xv.Device.IApertureStop aperturestop) =>
            {
                _model = aperturestop;
                if (_model != null)
                {
                    _states.OnNext(_model.States.Select(s => new ApertureStopState(
                        _model == null ? ModelAvailability.Unavailable
                        : s.ActionState == ActionState.DisconnectedOrUnconfigured ? ModelAvailability.Unavailable
                        : s.ActionState == ActionState.Locked || _model.DriveType == DriveType.Manual ? ModelAvailability.Readonly : ModelAvailability.Modifiable,
                        s.Position.Value,
                        ConvertDefinitionToDouble(s.Position.Definition),
                        s.MaxModeActive,
                        _model.UnitName)));
                }
                else
                {
                    _states.OnNext(Observable.Return(new ApertureStopState(ModelAvailability.Unavailable, 0, Enumerable.Empty<double>(), false)));
                }
            }));
            _disposables.Add(_states);
            IsAvailables = aperturestops.Select(aperturestop => aperturestop != null);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            _disposables.Dispose();
        }

        /// <summary>
        /// Gets a value indicating whether this instance is available.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is available; otherwise, <c>false</c>.
        /// </value>
        public IObservable<bool> IsAvailables { get; private set; }

        /// <summary>
        /// Gets the states.
        /// </summary>
        public IObservable<ApertureStopState> States { get; }

        /// <summary>
        /// Sets the maximum aperture size.
        /// </summary>
        /// <param name="isEnabled">if set to <c>true</c> [is enabled].</param>
        /// <returns></returns>
        public Task SetMaxModeAsync(bool isEnabled)
        {
            return _model?.SetMaxModeAsync(isEnabled) ?? Task.CompletedTask;
        }

        /// <summary>
        /// Sets the position asynchronous.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <returns></returns>
        public Task SetPositionAsync(int position)
        {
            lock (_lock)
            {
                if (_isBusy)
                {
                    _cachedPosition = position;
                }
                else
                {
                    SetPosition(position);
                }
            }

            return Task.CompletedTask;
        }

        private void SetPosition(int position)
        {
            _isBusy = _model != null;
            _model?.SetPositionAsync(position).ContinueWith(
                t =>
                {
                    lock (_lock)
                    {
                        if (!t.IsFaulted && _cachedPosition.HasValue)
                        {
                            var temp = (int)_cachedPosition;
                            _cachedPosition = null;
                            SetPosition(temp);
                        }
                        else
                        {
                            _isBusy = false;
                        }
                    }
                },
                TaskContinuationOptions.ExecuteSynchronously);
        }

        private IEnumerable<double> ConvertDefinitionToDouble(IReadOnlyList<IDoubleUnit> definition)
        {
            return definition.Select(d => d.Value);
        }
    }

    /// <summary>
    /// State of the current aperture stop
    /// </summary>
    public readonly struct ApertureStopState
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApertureStopState" /> struct.
        /// </summary>
        /// <param name="availability">Defines whether the aperture stop device is available or not.</param>
        /// <param name="position">The position.</param>
        /// <param name="units">The list of units for tick steps of the aperture stop.</param>
        /// <param name="isMaximum">if set to <c>true</c> [is maximum].</param>
        /// <param name="labelText">Aperture stop label text.</param>
        public ApertureStopState(ModelAvailability availability, int position, IEnumerable<double> units, bool isMaximum, string labelText = "")
        {
            ModelAvailability = availability;
            Position = position;
            Units = units;
            IsMaximum = isMaximum;
            LabelText = labelText;
        }

        /// <summary>
        /// Gets the model availability.
        /// </summary>
        public ModelAvailability ModelAvailability { get; }

        /// <summary>
        /// Gets the position.
        /// </summary>
        public int Position { get; }

        /// <summary>
        /// Gets the units.
        /// </summary>
        public IEnumerable<double> Units { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is maximum.
        /// </summary>
        public bool IsMaximum { get; }

        /// <summary>
        /// Aperture stop label text.
        /// </summary>
        public string LabelText { get; }
    }
}
