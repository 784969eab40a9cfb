/*
 * Publishes macro measurement info as an observable stream.
 */
using System;
using Xv;
using Xv.Meas;

namespace AppComponents.Models.Measurement
{
    public interface IMacroInstructions
    {
        IObservable<IMacroMeasureInfo> MacroMeasureInfos { get; }
    }
}
