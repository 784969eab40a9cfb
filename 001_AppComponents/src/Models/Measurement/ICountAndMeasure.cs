/*
 * Exposes a particle wizard and a particle result manager as plain properties.
 */
using System;
using Galsafen.Part;

namespace AppComponents.Models.Measurement
{
    public interface ICountAndMeasure
    {
        IWizard ParticleWizard { get; }
        IResultManager ParticleResultManager { get; }
    }
}
