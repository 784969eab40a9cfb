/*
 * Switch decorators: one takes a state stream to override with and keeps the original states
 * readable; the other overrides icon, label, description and validity.
 */
using System;
using Xv.Commands;

namespace AppComponents.Switches.Decorators
{
    public interface IOverrideSwitchStates
    {
        void OverrideSwitchStatesWith(IObservable<SwitchState> switchStates);
        IObservable<SwitchState> OriginalStates { get; }
    }

    public interface IOverrideSwitchProperties
    {
        void OverrideIconWith(string iconName);
        void OverrideLabelWith(string label);
        void OverrideDescriptionWith(string description);
        void OverrideIsValidWithFalse(bool setInvalid);
    }
}
