using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Xv;
using Xv.Meas;

namespace AppComponents.Models.Measurement
{
    /// <summary>
    /// Represents the macro instructions in the system.
    /// </summary>
    public sealed class MacroInstructions : IMacroInstructions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MacroInstructions"/> class.
        /// </summary>
        /// <param name="measurementController">The measurement controller.</param>
        /// <exception cref="ArgumentNullException">measurementController</exception>
        public MacroInstructions(IMeasurementController measurementController)
        {
            if (measurementController == null)
            {
                throw new ArgumentNullException(nameof(measurementController));
            }

            MacroMeasureInfos = measurementController.MacroMeasureInfos;
        }

        /// <summary>
        /// Gets the macro measure information.
        /// </summary>
        public IObservable<IMacroMeasureInfo> MacroMeasureInfos { get; }
    }
}
