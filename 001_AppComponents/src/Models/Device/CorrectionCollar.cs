using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace AppComponents.Models.Device
{
    /// <summary>
    /// Represents the value corrector collar model. Operations to set value and get notified of the state changes.
    /// </summary>
    /// <seealso cref="ICorrectionCollar" />
    public sealed class CorrectionCollar : ICorrectionCollar, IDisposable
    {
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private readonly ReplaySubject<IObservable<CorrectionCollarState>> _states = new ReplaySubject<IObservable<CorrectionCollarState>>(1);
        private Xv.Device.ICorrectionCollar _model;
        private string _labelText;

        /// <summary>
        /// Initializes a new instance of the <see cref="CorrectionCollar"/> class.
        /// </summary>
        /// <param name="correctionCollars">The correction collars.</param>
        /// <exception cref="System.ArgumentNullException">correctionCollar</exception>
        public CorrectionCollar(IObservable<Xv.Device.ICorrectionCollar> correctionCollars)
        {
            if (correctionCollars == null)
            {
                throw new ArgumentNullException(nameof(correctionCollars));
            }

            States = _states.Switch();
            _disposables.Add(correctionCollars.Subscribe(correctonCollar =>
            {
                _model = correctonCollar;
                if (_model != null)
                {
                    _labelText = _model.UnitName;
                    _states.OnNext(_model.States.Select(s => CreateState(s)));
                }
                else
                {
                    _states.OnNext(Observable.Return(new CorrectionCollarState(ModelAvailability.Unavailable, 0, 0, 0, 0, null, false, _labelText)));
                }
            }));
            _disposables.Add(_states);
            IsAvailables = correctionCollars.Select(correctionCollar => correctionCollar != null);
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
        public IObservable<CorrectionCollarState> States { get; }

        /// <summary>
        /// Sets the rotation asynchronous.
        /// </summary>
        /// <param name="rotation">The rotation.</param>
        /// <returns></returns>
        public Task SetRotationAsync(double rotation)
        {
            return _model?.SetRotationAsync(rotation) ?? Task.CompletedTask;
        }

        private CorrectionCollarState CreateState(Xv.Device.ICorrectionCollarState s)
        {
            double positionGlass = 0;
            double? positionPlastic = null;
            double rotation = 0;
            double minimum = 0;
            double maximum = 0;
            ModelAvailability modelAvailability = ModelAvailability.Unavailable;
            bool isReady = s.ActionState == Xv.Device.ActionState.Ready;
            var active = s.active;
            if (active != null && s.ActionState != Xv.Device.ActionState.DisconnectedOrUnconfigured)
            {
                modelAvailability = ModelAvailability.Readonly;
                var calibrated = active.calibrated;
                if (calibrated != null && s.ActionState != Xv.Device.ActionState.Locked)
                {
                    if (calibrated.linked)
                    {
                        modelAvailability = ModelAvailability.Modifiable;
                    }

                    positionGlass = calibrated.referencePositionGlass;
                    positionPlastic = calibrated.referencePositionPlastic;
                    rotation = calibrated.rotationAngle.Value;
                    minimum = calibrated.rotationAngle.Definition.Minimum;
                    maximum = calibrated.rotationAngle.Definition.Maximum;
                }
            }

            return new CorrectionCollarState(modelAvailability, minimum, maximum, rotation, positionGlass, positionPlastic, isReady, _labelText);
        }
    }

    /// <summary>
    /// Represents the state of the value corrector collar: <see cref="ICorrectionCollar"/>.
    /// </summary>
    public readonly struct CorrectionCollarState
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CorrectionCollarState"/> struct.
        /// </summary>
        /// <param name="modelAvailability">Defines the availability of the device. It should be used to set correct display level to a device.</param>
        /// <param name="minimum">The minimum value for rotation angle on the label.</param>
        /// <param name="maximum">The maximum value for rotation angle on the label.</param>
        /// <param name="value">The correction collar's rotation angle. The current position on the ruler.</param>
        /// <param name="positionGlass">The calibrated reference position for glass slide.</param>
        /// <param name="positionPlastic">The calibrated reference position for plastic slide.</param>
        /// <param name="isReady">if set to <c>true</c> [is ready].</param>
        /// <param name="labelText">Value corrector collar label text.</param>
        public CorrectionCollarState(ModelAvailability modelAvailability, double minimum, double maximum, double value, double positionGlass, double? positionPlastic, bool isReady, string labelText = "")
        {
            ModelAvailability = modelAvailability;
            Minimum = minimum;
            Maximum = maximum;
            Value = value;
            PositionGlass = positionGlass;
            PositionPlastic = positionPlastic;
            IsReady = isReady;
            LabelText = labelText;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is ready.
        /// </summary>
        public bool IsReady
        {
            get;
        }

        /// <summary>
        /// Gets the model availability.
        /// </summary>
        public ModelAvailability ModelAvailability { get; }

        /// <summary>
        /// Gets the minimum value for rotation angle on the label.
        /// </summary>
        public double Minimum { get; }

        /// <summary>
        /// Gets the maximum value for rotation angle on the label.
        /// </summary>
        public double Maximum { get; }

        /// <summary>
        /// Gets the correction collar's rotation angle. The current position on the ruler.
        /// </summary>
        public double Value { get; }

        /// <summary>
        /// Gets the calibrated reference position for glass slide.
        /// </summary>
        public double PositionGlass { get; }

        /// <summary>
        /// Gets the calibrated reference position for plastic slide.
        /// </summary>
        public double? PositionPlastic { get; }

        /// <summary>
        /// Value corrector collar label text.
        /// </summary>
        public string LabelText { get; }
    }
}
