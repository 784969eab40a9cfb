/*
 * Declares a stage object that publishes its diameter as a stream of double values.
 */
using System;

namespace Acq
{
    public interface ICircleMIA : IStageObject
    {
        IObservable<double> Diameter { get; }
    }
}
