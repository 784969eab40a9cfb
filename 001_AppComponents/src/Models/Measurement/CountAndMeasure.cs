using System;
using Galsafen.Part;

namespace AppComponents.Models.Measurement
{
    public class CountAndMeasure : ICountAndMeasure
    {
        public CountAndMeasure(IWizard wizard, IResultManager resultManager)
        {
            ParticleWizard = wizard ?? throw new ArgumentNullException(nameof(wizard));
            ParticleResultManager = resultManager ?? throw new ArgumentNullException(nameof(resultManager));
        }

        /// <summary>
        /// Gets the wizard that implements the count and meaure operation.
        /// </summary>
        public IWizard ParticleWizard { get; }

        /// <summary>
        /// Gets the result manager that supplies the measurement results.
        /// </summary>
        public IResultManager ParticleResultManager { get; }
    }
}
