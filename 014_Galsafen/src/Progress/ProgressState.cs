/*
 * Defines an immutable progress snapshot. Every property is get-only and is set once by the
 * constructor, so each update needs a new instance.
 */
namespace Galsafen.Progress
{
    /// <summary>
    /// The class is sealed, so no subclass can add mutable state to a snapshot.
    /// </summary>
    public sealed class ProgressState
    {
        /// <summary>
        /// Stores each argument unchanged without validation, so null strings and any double values
        /// pass straight through.
        /// </summary>
        public ProgressState(string name, EState state, string activity, double elapsedSeconds, double value, string additionalInfo1, string additionalInfo2, string additionalInfo3, string additionalInfo4, double? remainingSeconds)
        {
            Name = name;
            State = state;
            Activity = activity;
            ElapsedSeconds = elapsedSeconds;
            Value = value;
            AdditionalInfo1 = additionalInfo1;
            AdditionalInfo2 = additionalInfo2;
            AdditionalInfo3 = additionalInfo3;
            AdditionalInfo4 = additionalInfo4;
            RemainingSeconds = remainingSeconds;
        }

        public string Name { get; }
        public EState State { get; }
        public string Activity { get; }
        public double ElapsedSeconds { get; }
        public double Value { get; }
        public string AdditionalInfo1 { get; }
        public string AdditionalInfo2 { get; }
        public string AdditionalInfo3 { get; }
        public string AdditionalInfo4 { get; }
        /// <summary>
        /// Unlike ElapsedSeconds this is nullable, so a snapshot can leave the remaining time out.
        /// </summary>
        public double? RemainingSeconds { get; }
    }
}
