/*
 * Z-stack setup. It streams stage availability and controller states, and takes setters for
 * slices, step size and its mode, locking mode, top, bottom, range, away, towards, EFI and the
 * stack mode; a separate call moves the stage to a Z position. The setters return nothing, so any
 * outcome is visible only through the streams.
 */
using System;
using Acq;
using Xv.Device;

namespace AppComponents.Models.Acquisition
{
    public interface IZStackParameterController
    {
        IObservable<ZStackAvailabilityState> ZStackStageAvailabilities { get; }
        IObservable<ZStackControllerState> States { get; }

        void SetSlices(int slices);
        void SetStepSize(double stepSize);
        void SetStepSizeMode(StepSizeMode stepSizeMode);
        void SetLockingMode(LockingMode lockingMode);
        void SetTop(double top);
        void MoveStageToZPosition(double position);
        void SetBottom(double bottom);
        void SetRange(double range);
        void SetEfi(bool enable, bool global);
        void SetAway(double away);
        void SetTowards(double towards);
        void SetMode(ZStackMode mode);
    }
    /// <summary>
    /// Values passed to SetLockingMode.
    /// </summary>
    public enum LockingMode
    {
        KeepNothing,
        KeepLayers,
        KeepStep,
        KeepLayersAndStep
    }
    /// <summary>
    /// Values passed to SetStepSizeMode; Manual is one of the three choices.
    /// </summary>
    public enum StepSizeMode
    {
        Fine,
        Fast,
        Manual
    }
    /// <summary>
    /// Values passed to SetMode.
    /// </summary>
    public enum ZStackMode
    {
        TopAndBottom,
        Range
    }
}
