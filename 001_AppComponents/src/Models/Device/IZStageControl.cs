/*
 * Pairs the Z stage stream with its movement interface.
 */
using System;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public interface IZStageControl
    {
        IObservable<IZStage> ZStage { get; }
        IZMovement ZMovement { get; }
    }
}
