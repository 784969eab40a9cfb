/*
 * Bundles the XY stage stream with its movement, movement-type and step-size interfaces.
 */
using System;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public interface IXYStageControl
    {
        IObservable<IXYStage> XyStage { get; }
        IXYMovement XyMovementStage { get; }
        IStageMovementType StageMovementType { get; }
        IStageStepSize StageStepSize { get; }
    }
}
