/*
 * Streams the wizard's steps; each value it emits is a whole read-only list.
 */
using System;
using System.Collections.Generic;

namespace Galsafen.Part
{
    public interface IWizard
    {
        IObservable<IReadOnlyList<IWizardStep>> WizardSteps { get; }
    }
}
