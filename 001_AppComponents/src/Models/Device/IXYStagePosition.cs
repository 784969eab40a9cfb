/*
 * XY position: a state stream, separate X and Y setters, and calls to read the zero offset, set
 * zero or reset it.
 */
using System;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public interface IXYStagePosition
    {
        IObservable<XYStagePositionState> States { get; }
        void SetXPosition(double position);
        void SetYPosition(double position);
        XYPosition GetZeroOffset();
        void SetZero();
        void ResetZero();
    }
}
