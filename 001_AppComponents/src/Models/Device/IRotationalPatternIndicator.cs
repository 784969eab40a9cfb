/*
 * Rotational pattern indicator: availability and state streams, read-only pattern count and
 * step-size index, and synchronous setters for rotation and rotation mode.
 */
using System;
using System.Collections;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public interface IRotationalPatternIndicator
    {
        IObservable<bool> IsAvailables { get; }
        int PatternCount { get; }
        IObservable<RotationalPatternIndicatorState> States { get; }
        int StepSizeIndex { get; }
        void SetRotation(int rotation);
        void SetRotationMode(RotationMode mode);
    }
}
