/*
 * Z position: a state stream, a setter, and zero-offset calls; the offset is one double, unlike
 * XY.
 */
using System;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public interface IZStagePosition
    {
        IObservable<ZStagePositionState> States { get; }
        void SetZPosition(double position);
        double GetZeroOffset();
        void SetZero();
        void ResetZero();
    }
}
