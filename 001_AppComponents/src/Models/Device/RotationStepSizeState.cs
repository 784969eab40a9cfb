/*
 * Immutable snapshot of a rotation step size setting: availability, the index of the active step
 * and the step values to choose from.
 */
using System.Collections.Generic;

namespace AppComponents.Models.Device
{
    /// <summary>
    /// State of the current rotation step size
    /// </summary>
    public readonly struct RotationStepSizeState
    {
        /// <summary>
        /// The constructor does not check activeStepIndex against the length of availableSteps.
        /// </summary>
        public RotationStepSizeState(ModelAvailability modelAvailability, int activeStepIndex, IList<double> availableSteps)
        {
            ModelAvailability = modelAvailability;
            ActiveStepIndex = activeStepIndex;
            AvailableSteps = availableSteps;
        }

        public ModelAvailability ModelAvailability { get; }

        public int ActiveStepIndex { get; }

        public IList<double> AvailableSteps { get; }
    }
}
