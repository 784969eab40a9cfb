namespace AppComponents.Models.Device
{
    /// <summary>
    /// Represents a step size within a range.
    /// </summary>
    public struct StepSizeState
    {
        /// <summary>
        /// Gets the minimum.
        /// </summary>
        public double Minimum { get; }

        /// <summary>
        /// Gets the maximum.
        /// </summary>
        public double Maximum { get; }

        /// <summary>
        /// Gets the step size.
        /// </summary>
        public double StepSize { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="StepSizeState"/> struct.
        /// </summary>
        /// <param name="minimum">The minimum.</param>
        /// <param name="maximum">The maximum.</param>
        /// <param name="stepSize">The step size.</param>
        public StepSizeState(double minimum, double maximum, double stepSize)
        {
            Minimum = minimum;
            Maximum = maximum;
            StepSize = stepSize;
        }
    }
}
