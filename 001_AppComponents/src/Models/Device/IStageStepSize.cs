/*
 * Stage step size: a state stream and a synchronous double setter.
 */
using System;

namespace AppComponents.Models.Device
{
    public interface IStageStepSize
    {
        IObservable<StepSizeState> StepSizeStates { get; }
        void SetStepSize(double value);
    }
}
