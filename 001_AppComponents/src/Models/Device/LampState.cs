/*
 * Immutable snapshot of a lamp, holding which controls it offers together with their current
 * values and limits.
 */
using System.Collections.Generic;

namespace AppComponents.Models.Device
{
    /// <summary>
    ///     State of a lamp.
    /// </summary>
    public readonly struct LampState
    {
        /// <summary>
        /// Every argument is stored unchanged, and labelText defaults to an empty string.
        /// </summary>
        public LampState(ModelAvailability modelAvailability, bool hasIntensity, IList<double> intensities, double intensity, bool hasOnOff, bool isOn, double minimum, double maximum, string unitTerm, string labelText = "")
        {
            ModelAvailability = modelAvailability;
            HasIntensity = hasIntensity;
            Intensities = intensities;
            Intensity = intensity;
            HasOnOff = hasOnOff;
            IsOn = isOn;
            Minimum = minimum;
            Maximum = maximum;
            UnitTerm = unitTerm;
            LabelText = labelText;
        }

        public ModelAvailability ModelAvailability { get; }

        public bool HasIntensity { get; }

        /// <summary>
        /// The list is kept by reference, so a caller holding the same list can still change its
        /// contents after construction.
        /// </summary>
        public IList<double> Intensities { get; }

        public double Intensity { get; }

        public bool HasOnOff { get; }

        public bool IsOn { get; }

        public double Minimum { get; }

        public double Maximum { get; }

        public string UnitTerm { get; }

        public string LabelText { get; }
    }
}
