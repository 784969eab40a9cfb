/*
 * Groups the XY and Z position accessors with one call that stops stage movement.
 */
using System;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public interface IStageCoordinates
    {
        IXYStagePosition XYStagePosition { get; }
        IZStagePosition ZStagePosition { get; }
        void StopMovement();
    }
}
