/*
 * XY motion: an active movement type stream, a single step by direction and speed, and continuous
 * motion through StartMoving and StopMoving.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public interface IXYMovement
    {
        IObservable<StageMovement> ActiveMovementTypes { get; }
        void MoveSingleStep(XYMovementDirection direction, MovementSpeed speed);
        void StartMoving(XYMovementDirection direction, MovementSpeed speed);
        void StopMoving();
    }
}
