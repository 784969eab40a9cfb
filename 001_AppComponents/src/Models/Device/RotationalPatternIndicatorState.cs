using System.Collections;

namespace AppComponents.Models.Device
{
    /// <summary>
    /// State of the current rotational pattern indicator
    /// </summary>
    public readonly struct RotationalPatternIndicatorState
    {
        public RotationalPatternIndicatorState(ModelAvailability modelAvailability, BitArray pattern, int patternCount, int rotation, int rotationCount, RotationMode rotationMode)
        {
            ModelAvailability = modelAvailability;
            Pattern = pattern;
            PatternCount = patternCount;
            Rotation = rotation;
            RotationCount = rotationCount;
            RotationMode = rotationMode;
        }

        /// <summary>
        /// Defines the availability of the device. It should be used to set correct display level to a device.
        /// </summary>
        public ModelAvailability ModelAvailability { get; }

        /// <summary>
        /// Defines which of the <see cref="PatternCount"/> individual light points are active.
        /// </summary>
        public BitArray Pattern { get; }

        /// <summary>
        /// Defines the separate light points the device supports.
        /// </summary>
        public int PatternCount { get; }

        /// <summary>
        /// Defines the current device rotation.
        /// </summary>
        public int Rotation { get; }

        /// <summary>
        /// Defines the the rotationalpatternindicator can make at most.
        /// </summary>
        public int RotationCount { get; }

        /// <summary>
        /// Defines how the rotation is halted.
        /// </summary>
        public RotationMode RotationMode { get; }
    }
}
