/*
 * Immutable snapshot pushed by ExposureTargetValue: availability, the current value and its
 * allowed range. The constructor takes the maximum before the minimum.
 */
namespace AppComponents.Models.Camera
{
    public struct ExposureTargetValueState
    {
        public ExposureTargetValueState(ModelAvailability availability, int maximum, int minimum, int value)
        {
            Availability = availability;
            Maximum = maximum;
            Minimum = minimum;
            Value = value;
        }

        public ModelAvailability Availability { get; }

        public int Maximum { get; }

        public int Minimum { get; }

        public int Value { get; }
    }
}
