/*
 * Immutable snapshot pushed by ExposureCompensation: availability, the selected option position
 * (-1 when the value is not an option), the highest valid position and the option label.
 */
namespace AppComponents.Models.Camera
{
    public struct ExposureCompensationState
    {
        public ExposureCompensationState(ModelAvailability availability, int index, int maximum, string text)
        {
            Availability = availability;
            Index = index;
            Maximum = maximum;
            Text = text;
        }

        public ModelAvailability Availability { get; }

        public int Index { get; }

        public int Maximum { get; }

        public string Text { get; }
    }
}
