/*
 * Immutable snapshot of a rotation mode setting: the device availability, the active mode and the
 * modes to choose from.
 */
using System.Collections.Generic;
using Xv.Device;

namespace AppComponents.Models.Device
{
    /// <summary>
    /// State of the current rotation mode
    /// </summary>
    public readonly struct RotationModeState
    {
        /// <summary>
        /// The readonly struct only fixes the reference; the IList behind AvailableModes can still
        /// be changed through it.
        /// </summary>
        public RotationModeState(ModelAvailability modelAvailability, RotationMode activeMode, IList<RotationMode> availableModes)
        {
            ModelAvailability = modelAvailability;
            ActiveMode = activeMode;
            AvailableModes = availableModes;
        }

        public ModelAvailability ModelAvailability { get; }

        public RotationMode ActiveMode { get; }

        public IList<RotationMode> AvailableModes { get; }
    }
}
