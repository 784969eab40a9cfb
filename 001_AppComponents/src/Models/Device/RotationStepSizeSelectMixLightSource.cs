/*
 * Offers step sizes for a rotational light source, derived from its rotation range. Each device
 * state computes the number of rotation positions, rebuilds the step list only when that count
 * changes, and emits a RotationStepSizeState with the lamp's current step index. Selecting a step
 * writes the index straight to the lamp.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Collections.Generic;

using Xv.Device;

namespace AppComponents.Models.Device
{
    public sealed class RotationStepSizeSelectMixLightSource : AppComponents.Models.Device.IRotationStepSizeSelect
    {
        #region Datamembers

        readonly IRotationalLightSource _model;
        /// <summary>
        /// -1 means no list built yet, so the first state with a positive count always builds one.
        /// </summary>
        int _rotationCount = -1;
        List<double> _availableSteps = new List<double>();

        #endregion //Datamembers

        #region Constructors

        public RotationStepSizeSelectMixLightSource(RotationalLightSource rotoLamp)
        {
            if (rotoLamp == null)
                throw new ArgumentNullException(nameof(rotoLamp));

            _model = rotoLamp;
            States = rotoLamp.States.Select(s =>
            {
                // The range is inclusive: Minimum 0 and Maximum 15 give 16 positions.
                var rotationCount = s.DeviceState.Rotation.Definition.Maximum - s.DeviceState.Rotation.Definition.Minimum + 1;
                if (rotationCount != _rotationCount && rotationCount > 0)
                {
                    _rotationCount = rotationCount;
                    var availableSteps = new List<double>();
                    // Starts at one position's angle and doubles while below 360: 16 positions
                    // give 22.5, 45, 90 and 180. A non-positive count keeps the previous list.
                    for (double degree = 360.0 / rotationCount; degree < 360; degree *= 2) availableSteps.Add(degree);
                    _availableSteps = availableSteps;
                }

                // Readonly while the lamp is off or autorotation is anything but None.
                return new RotationStepSizeState(!s.DeviceState.On || s.DeviceState.Autorotation != AutoRotation.None ? ModelAvailability.Readonly : s.ModelAvailability, rotoLamp.StepSizeIndex, _availableSteps);
            });
            IsAvailables = rotoLamp.IsAvailables;
        }

        #endregion //Constructors

        #region Properties

        public IObservable<bool> IsAvailables { get; private set; }

        public IObservable<RotationStepSizeState> States { get; }

        #endregion //Properties

        #region Methods

        public void SetActiveStepIndex(int stepIndex)
        {
            _model.StepSizeIndex = stepIndex;
        }
        #endregion //Methods as
    }
}
