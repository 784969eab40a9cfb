/*
 * Rotation step size: availability and state streams plus a synchronous setter taking a step
 * index.
 */
using System;
using System.Collections.Generic;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public interface IRotationStepSizeSelect
    {
        IObservable<bool> IsAvailables { get; }
        IObservable<RotationStepSizeState> States { get; }
        void SetActiveStepIndex(int stepIndex);
    }
}
