/*
 * Focus aid control: streams the available focus aid abilities, toggles and reports the focus
 * indicator, and sets how focus peaking is shown (off, as an overlay or as a composite).
 */
using Galsafen.Acquisition;
using System;

namespace AppComponents.Models.Acquisition
{
    public interface IFocusAid
    {
        IObservable<FocusAidAbility> FocusAidAbilities { get; }
        void EnableFocusIndicator(bool enable);
        bool IsFocusIndicatorEnabled { get; }

        FocusPeakingMode FocusPeakingActivationMode { get; set; }
    }

    public enum FocusPeakingMode
    {
        Off,
        Overlay,
        Composite,
    }
}
