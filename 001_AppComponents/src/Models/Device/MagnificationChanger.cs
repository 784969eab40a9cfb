/*
 * Turns the latest magnification changer and microscope frame into one live stream of
 * magnification states, and forwards position requests to whichever changer arrived last. A
 * combined subscription on both inputs stores the current changer, refreshes its unit name and
 * whether the frame group is TIRF, and pushes a new inner state stream into a one-item replay
 * subject. States switches to that newest inner stream, so earlier device streams are dropped and
 * late subscribers start from the current one. Disposing ends the combined subscription.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Xv.Device;
namespace AppComponents.Models.Device
{
    /// <summary>
    /// MagnificationChanger struct.
    /// </summary>
    public readonly struct MagnificationChangerState
    {
        /// <summary>
        /// MagnificationChanger Mediator Public Constructor
        /// </summary>
        internal MagnificationChangerState(IReadOnlyDictionary<int, double> magnifications, int position, ActionState actionState)
        {
            // Magnifications comes from the device position definition and is null in the
            // unavailable state produced when no changer is present.
            Magnifications = magnifications;
            Position = position;
            ActionState = actionState;
        }
        
        /// <value>
        /// ActionState provided by device.
        /// </value>
        public ActionState ActionState { get; }

        /// <value>
        /// Position returned from device.
        /// </value>
        public int Position { get; }

        /// <value>
        /// A read only collection of magnifications.
        /// </value>
        public IReadOnlyDictionary<int, double> Magnifications { get; }
    }

    /// <summary>
    /// RotationalLightSourceState struct.
    /// </summary>
    public readonly struct RotationalLightSourceState
    {
        /// <summary>
        ///  Mediator Constructor.
        /// </summary>
        public RotationalLightSourceState(ModelAvailability modelAvailability, IRotoLampState deviceState, string labelText = "")
        {
            // LabelText defaults to an empty string when the caller passes none.
            ModelAvailability = modelAvailability;
            DeviceState = deviceState;
            LabelText = labelText;
        }
        /// <summary>
        /// Gets the availability of the model.
        /// </summary>
        public ModelAvailability ModelAvailability { get; }
        
        /// <summary>
        /// Gets the state reported by the device.
        /// </summary>
        public IRotoLampState DeviceState { get; }
        /// <summary>
        /// If model is configured string description of light source, otherwise empty string.
        /// </summary>
        public string LabelText { get; }
    }

    /// <summary>
    /// MagnificationChanger Model class.
    /// </summary>
    public class MagnificationChanger : IMagnificationChanger, IDisposable
    {
        private Xv.Device.IMagnificationChanger _magnificationChanger;
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        /// <summary>
        /// Holds only the latest inner state stream and replays it to each new subscriber of
        /// States.
        /// </summary>
        private readonly ReplaySubject<IObservable<MagnificationChangerState>> _states = new ReplaySubject<IObservable<MagnificationChangerState>>(1);
        
        /// <summary>
        /// MagnificationChanger Public Constructor.
        /// </summary>
        public MagnificationChanger(IObservable<Xv.Device.IMagnificationChanger> magnificationChangerObservables, IObservable<IMicroscopeFrame> frameObservables)
        {
            if (magnificationChangerObservables == null) throw new ArgumentNullException(nameof(magnificationChangerObservables));
            if (frameObservables == null) throw new ArgumentNullException(nameof(frameObservables));
            
            // Switch unsubscribes from the previous changer's stream as soon as a new one is
            // pushed.
            States = _states.Switch();
            // CombineLatest emits nothing until both the changer and the frame stream have
            // produced a value, then fires again when either changes.
            _disposables.Add(
                magnificationChangerObservables.CombineLatest(frameObservables, (m, f) => (m, f)).Subscribe(
                    combined =>
                    {
                        _magnificationChanger = combined.m;
                        // A null frame gives a null group, which makes UseSliderAndRoiCommand
                        // false below.
                        var group = combined.f?.FrameGroup;
                        if (_magnificationChanger != null)
                        {
                            UnitName = _magnificationChanger.UnitName;
                            UseSliderAndRoiCommand = group.HasValue && group.Value == Xv.Device.FrameGroup.GroupTirf;
                            _states.OnNext(_magnificationChanger.States.Select(s =>
                                new MagnificationChangerState(s.Position.Definition, s.Position.Value,
                                    s.ActionState)));
                        }
                        else
                        {
                            // With no changer, a single state with null magnifications, position 0
                            // and Unavailable is published; UnitName and UseSliderAndRoiCommand
                            // keep their previous values.
                            _states.OnNext(Observable.Return(
                                new MagnificationChangerState(null, 0, ActionState.Unavailable)));
                        }
                    }));
        }

        /// <inheritdoc/>
        public IObservable<MagnificationChangerState> States { get; }

        /// <inheritdoc />
        public bool UseSliderAndRoiCommand { get; private set; }

        /// <inheritdoc/>
        public string UnitName { get; private set; }

        /// <inheritdoc/>
        public void Dispose()
        {
            _disposables.Dispose();
        }

        /// <inheritdoc/>
        public Task SetPositionAsync(int position) =>
            _magnificationChanger?.SetPositionAsync(position) ?? Task.CompletedTask;
    }
}
