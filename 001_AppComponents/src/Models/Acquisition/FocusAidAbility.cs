namespace AppComponents.Models.Acquisition
{
    /// <summary>
    /// Represents a FocusAidAbility.
    /// </summary>
    public readonly struct FocusAidAbility
    {
        /// <summary>
        /// Specifies availability of FocusIndicator. 
        /// </summary>
        public readonly bool FocusIndicatorAvailable;

        /// <summary>
        /// Specifies availability of Focus Peaking. 
        /// </summary>
        public readonly bool FocusPeakingAvailable;

        /// <summary>
        /// Instance of class implements iFocusIndicator interface.
        /// </summary>
        public readonly IFocusIndicator? FocusIndicator;

        /// <summary>
        /// Initializes a new instance of the <see cref="FocusAidAbility"/> struct.
        /// </summary>
        /// <param name="focusIndicatorAvailable">if set to <c>true</c> [focus indicator available].</param>
        /// <param name="focusPeakingAvailable">if set to <c>true</c> [focus peaking available].</param>
        /// <param name="focusIndicator">The focus indicator.</param>
        public FocusAidAbility(bool focusIndicatorAvailable, bool focusPeakingAvailable, IFocusIndicator? focusIndicator)
        {
            FocusIndicatorAvailable = focusIndicatorAvailable;
            FocusPeakingAvailable = focusPeakingAvailable;
            FocusIndicator = focusIndicator;
        }
    }
}
