using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Models.Device
{
    /// <summary>
    /// Represents the slider which adjusts the angle of the Differential Interference Contrast prism.
    /// </summary>
    public sealed class DICAdjustment : IDICAdjustment
    {
        private static readonly DICState _default = new DICState(0, 0, 0, null, DICDeviceState.Locked);
        private readonly SerialDisposable _stateSubscription = new SerialDisposable();
        private readonly BehaviorSubject<DICState> _states = new BehaviorSubject<DICState>(_default);
        private readonly IDisposable _modelSubscription;
        private IDICSlider _dicSlider;

        /// <summary>
        /// Initializes a new instance of the <see cref="DICAdjustment"/> class.
        /// </summary>
        /// <param name="dicSliders">The dic sliders.</param>
        /// <exception cref="ArgumentNullException">dicSliders</exception>
        public DICAdjustment(IObservable<IDICSlider> dicSliders)
        {
            if (dicSliders == null)
            {
                throw new ArgumentNullException(nameof(dicSliders));
            }

            _modelSubscription = dicSliders.Subscribe((IDICSlider slider) =>
            {
                _dicSlider = slider;
                if (_dicSlider == null)
                {
                    _stateSubscription.Disposable = Disposable.Empty;
                    _states.OnNext(_default);
                }
                else
                {
                    _stateSubscription.Disposable = _dicSlider.States.Subscribe(
                        state => _states.OnNext(new DICState(
                            state.Position.Value,
                            state.Position.Definition.Minimum,
                            state.Position.Definition.Maximum,
                            state.SensitiveColorPosition,
                            ConvertToDICDeviceState(state.ActionState))));
                }
            });
            IsAvailables = dicSliders.Select(dicSlider => dicSlider != null);
        }

        /// <summary>
        /// Gets the states.
        /// </summary>
        public IObservable<DICState> States => _states;

        /// <summary>
        /// Gets a value indicating whether the <see cref="IDICAdjustment"/> is available or not.
        /// </summary>
        public IObservable<bool> IsAvailables { get; }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            _modelSubscription.Dispose();
            _stateSubscription.Dispose();
        }

        /// <summary>
        /// Sets the position asynchronous.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <returns></returns>
        public Task SetPositionAsync(int position)
        {
            return _dicSlider?.SetPositionAsync(position) ?? Task.FromResult(0);
        }

        private static DICDeviceState ConvertToDICDeviceState(Xv.Device.ActionState actionState)
        {
            switch (actionState)
            {
                case Xv.Device.ActionState.Ready:
                    return DICDeviceState.Ready;
                case Xv.Device.ActionState.Busy:
                    return DICDeviceState.Busy;
                case Xv.Device.ActionState.Locked:
                    return DICDeviceState.Locked;
                case Xv.Device.ActionState.DisconnectedOrUnconfigured:
                    return DICDeviceState.Disconnected;
                default:
                    throw new ArgumentOutOfRangeException(nameof(actionState));
            }
        }
    }

    /// <summary>
    /// Represents the state of the Differential Interference Contrast slider.
    /// </summary>
    public struct DICState
    {
        /// <summary>
        /// Gets the state of the device.
        /// </summary>
        public DICDeviceState DeviceState { get; }

        /// <summary>
        /// Gets the maximum position of the <see cref="DICAdjustment"/>.
        /// </summary>
        public int Maximum { get; }

        /// <summary>
        /// Gets the minimum position of the <see cref="DICAdjustment"/>.
        /// </summary>
        public int Minimum { get; }

        /// <summary>
        /// Gets the current position of the <see cref="DICAdjustment"/>.
        /// </summary>
        public int Position { get; }

        /// <summary>
        /// Gets the sensitive color position.
        /// </summary>
        public int? SensitiveColorPosition { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DICState"/> struct.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="minimum">The minimum.</param>
        /// <param name="maximum">The maximum.</param>
        /// <param name="sensitiveColorPosition">The sensitive color position.</param>
        /// <param name="deviceState">State of the device.</param>
        public DICState(int position, int minimum, int maximum, int? sensitiveColorPosition, DICDeviceState deviceState)
        {
            Position = position;
            Minimum = minimum;
            Maximum = maximum;
            SensitiveColorPosition = sensitiveColorPosition;
            DeviceState = deviceState;
        }
    }
}
