/*
 * Presents a rotational light source as a choice between two rotation modes. Each device state
 * maps autorotation None to Manual and any other value to AutomaticOff, and availability becomes
 * Readonly while the lamp is off. SetActiveMode sends the reverse mapping to the device without
 * awaiting it.
 */
using System;
using System.Reactive.Linq;
using System.Collections.Generic;

using Xv.Device;

namespace AppComponents.Models.Device
{
    public sealed class RotationModeMixLightSource : AppComponents.Models.Device.IRotationMode
    {
        #region Datamembers

        readonly IRotationalLightSource _model;
        RotationMode _activeMode;

        #endregion //Datamembers

        #region Constructors

        public RotationModeMixLightSource(RotationalLightSource rotoLamp)
        {
            if (rotoLamp == null)
                throw new ArgumentNullException(nameof(rotoLamp));

            _model = rotoLamp;
            States = rotoLamp.States.Select(s =>
            {
                RotationMode mode = s.DeviceState.Autorotation == AutoRotation.None ? RotationMode.Manual : RotationMode.AutomaticOff;
                // An off lamp forces Readonly; otherwise the device's availability passes through.
                // AvailableModes is read at each emission.
                return new RotationModeState(!s.DeviceState.On ? ModelAvailability.Readonly : s.ModelAvailability, mode, AvailableModes);
            });
            IsAvailables = rotoLamp.IsAvailables;
        }

        #endregion //Constructors

        #region Properties

        public IObservable<bool> IsAvailables { get; private set; }

        /// <summary>
        /// Fixed list offered with every state; SetActiveMode handles exactly these two values, and
        /// other modes are stored but send nothing to the device.
        /// </summary>
        public IList<RotationMode> AvailableModes { get; private set; } = new List<RotationMode> { RotationMode.AutomaticOff, RotationMode.Manual };

        public IObservable<RotationModeState> States { get; }

        #endregion //Properties

        #region Methods

        public void SetActiveMode(RotationMode mode)
        {
            _activeMode = mode;
            switch (mode)
            {
                case RotationMode.Manual:
                    // The returned task is not awaited, so the method returns before the device
                    // applies the mode.
                    _model.SetAutoRotationAsync(AutoRotation.None);
                    break;

                case RotationMode.AutomaticOff:
                    _model.SetAutoRotationAsync(AutoRotation.Off);
                    break;
            }
        }

        #endregion //Methods as
    }
}
