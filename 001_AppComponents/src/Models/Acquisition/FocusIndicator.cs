using System;
using Galsafen.Acquisition;

namespace AppComponents.Models.Acquisition
{
    /// <summary>
    /// Represents a FocusIndicator.
    /// </summary>
    /// <seealso cref="IFocusIndicator"/>
    public class FocusIndicator : IFocusIndicator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FocusIndicator"/> class.
        /// </summary>
        /// <param name="focusInfo">The focus info.</param>
        /// <exception cref="System.ArgumentNullException">focusInfo</exception>
        internal FocusIndicator(IObservable<FocusInfo> focusInfo)
        {
            FocusInfos = focusInfo ?? throw new ArgumentNullException(nameof(focusInfo));
        }

        /// <inheritdoc />
        public IObservable<FocusInfo> FocusInfos { get; }
    }
}
