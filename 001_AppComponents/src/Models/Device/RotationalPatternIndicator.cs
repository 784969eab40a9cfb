/*
 * Turns rotational light source states into pattern indicator states: the active mode's bit
 * pattern, the rotation value and position count, and the autorotation direction as a
 * RotationMode. The mapped stream is shared and replays its latest state. Setters send device
 * calls without awaiting them, and left and right are swapped between device and application in
 * both directions.
 */
using System;
using System.Linq;
using System.Collections;
using System.Reactive.Linq;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public sealed class RotationalPatternIndicator : AppComponents.Models.Device.IRotationalPatternIndicator
    {
        #region Datamemebers

        readonly IRotationalLightSource _model;
        RotationMode _activeMode;

        #endregion //Datamemebers

        #region Constructors

        public RotationalPatternIndicator(RotationalLightSource rotoLamp)
        {
            if (rotoLamp == null)
                throw new ArgumentNullException(nameof(rotoLamp));

            _model = rotoLamp;
            States = rotoLamp.States.Select(s =>
            {
                // Only a Modifiable state shows the pattern of the current mode, looked up by mode
                // value; otherwise an all-false BitArray of PatternCount bits is used.
                var bits = s.ModelAvailability == ModelAvailability.Modifiable ? s.DeviceState.Mode.Definition[s.DeviceState.Mode.Value] : new BitArray(PatternCount);
                // Inclusive range, so Minimum 0 and Maximum 7 give 8 positions.
                var rotationCount = s.DeviceState.Rotation.Definition.Maximum - s.DeviceState.Rotation.Definition.Minimum + 1;
                return new RotationalPatternIndicatorState(!s.DeviceState.On ? ModelAvailability.Readonly : s.ModelAvailability, bits, PatternCount, s.DeviceState.Rotation.Value, rotationCount, TransformRotationMode(s.DeviceState.Autorotation));
            }).Replay(1).AutoConnect();
            IsAvailables = rotoLamp.IsAvailables;
        }

        #endregion //Constructors

        #region Properties

        public IObservable<bool> IsAvailables { get; private set; }

        /// <summary>
        /// Length of the empty pattern and the pattern count reported in each state.
        /// </summary>
        public int PatternCount { get; private set; } = 16;

        public IObservable<RotationalPatternIndicatorState> States { get; }

        public int StepSizeIndex => _model.StepSizeIndex;

        #endregion //Properties

        #region Methods

        private RotationMode TransformRotationMode(AutoRotation autoRotation)
        {
            switch (autoRotation)
            {
                case AutoRotation.Left:
                    // Device Left is shown as turning right and Right as turning left;
                    // SetRotationMode applies the inverse, so a mode sent and read back matches.
                    return RotationMode.AutomaticTurnRight;

                case AutoRotation.Right:
                    return RotationMode.AutomaticTurnLeft;

                case AutoRotation.Off:
                    return RotationMode.AutomaticOff;
            }

            // None and any unlisted value read as Manual.
            return RotationMode.Manual;
        }

        public void SetRotation(int rotation)
        {
            _model.SetRotationAsync(rotation);
        }

        public void SetRotationMode(RotationMode mode)
        {
            _activeMode = mode;
            // Manual and any unlisted mode send None.
            AutoRotation prop = AutoRotation.None;
            switch (mode)
            {
                case RotationMode.AutomaticOff:
                    prop = AutoRotation.Off;
                    break;
                case RotationMode.AutomaticTurnRight:
                    prop = AutoRotation.Left;
                    break;
                case RotationMode.AutomaticTurnLeft:
                    prop = AutoRotation.Right;
                    break;
            }

             _model.SetAutoRotationAsync(prop);
        }

        #endregion //Methods as
    }
}
