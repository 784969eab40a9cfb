using System.Collections.Generic;

namespace AppComponents.Models.Device
{
    /// <summary>
    /// Represents the state of the physical polarizinganalyzer device.
    /// </summary>
    public struct PolarizerAnalyzerState
    {
        /// <summary>
        /// Gets the angle of the polarizer analyzer
        /// </summary>
        public IEnumerable<double> Angles { get; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="PolarizerAnalyzerState" /> is ready.
        /// </summary>
        public bool IsReady { get; }

        /// <summary>
        /// Gets the position of the polarizeranalyzer.
        /// </summary>
        public int Position { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PolarizerAnalyzerState"/> struct.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="angles">The angles.</param>
        /// <param name="isReady">if set to <c>true</c> [is ready].</param>
        public PolarizerAnalyzerState(int position, IEnumerable<double> angles, bool isReady)
        {
            Position = position;
            Angles = angles;
            IsReady = isReady;
        }
    }
}
