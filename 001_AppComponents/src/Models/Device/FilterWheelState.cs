using System.Collections.Generic;
using Xv.Device;

namespace AppComponents.Models.Device
{
    /// <summary>
    /// State of the current filter wheel
    /// </summary>
    public readonly struct FilterWheelState
    {
        /// <summary>
        /// Gets the model availability.
        /// </summary>
        public ModelAvailability ModelAvailability { get; }

        /// <summary>
        /// Gets the position.
        /// </summary>
        public int Position { get; }

        /// <summary>
        /// Gets the slots.
        /// </summary>
        public IReadOnlyDictionary<int, Filter?> Slots { get; }

        /// <summary>
        /// State of the current filter wheel
        /// </summary>
        public string LabelText { get; }

        internal FilterWheelState(IReadOnlyDictionary<int, Filter?> slots, int position, ModelAvailability modelAvailability, string labelText = "")
        {
            Slots = slots;
            Position = position;
            ModelAvailability = modelAvailability;
            LabelText = labelText;
        }
    }
}
