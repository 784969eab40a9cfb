using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Galsafen.Acquisition;

namespace AppComponents.Models.Acquisition
{
    /// <summary>
    /// Represents an LiveImageFocusAid.
    /// </summary>
    /// <seealso cref="IFocusAid"/>
    internal class LiveImageFocusAid : IFocusAid
    {
        private readonly ILiveImageSignaler _liveImageSignaler;

        /// <summary>
        /// Gets or sets the focus peaking activation mode.
        /// </summary>
        public FocusPeakingMode FocusPeakingActivationMode { get; set; } = FocusPeakingMode.Overlay;

        /// <summary>
        /// Initializes a new instance of the <see cref="LiveImageFocusAid"/> class.
        /// </summary>
        /// <param name="liveImageSignaler">The live image signaler.</param>
        /// <exception cref="System.ArgumentNullException">liveImageSignaler</exception>
        public LiveImageFocusAid(ILiveImageSignaler liveImageSignaler)
        {
            _liveImageSignaler = liveImageSignaler ?? throw new ArgumentNullException(nameof(liveImageSignaler));

            FocusAidAbilities = liveImageSignaler.LiveImageInfos.Select(i =>
                new FocusAidAbility(
                    focusIndicatorAvailable: i.FocusIndicatorAvailable,
                    focusPeakingAvailable: i.FocusPeakingAvailable,
                    i.FocusInfos == null 
                        ? null
                        : new FocusIndicator(i.FocusInfos)));
        }

        /// <inheritdoc />
        public IObservable<FocusAidAbility> FocusAidAbilities { get; }

        /// <inheritdoc />
        public void EnableFocusIndicator(bool enable)
        {
            _liveImageSignaler.EnableFocusIndicator(enable);
            IsFocusIndicatorEnabled = enable;
        }

        /// <inheritdoc />
        public bool IsFocusIndicatorEnabled { get; private set; }

    }
}
