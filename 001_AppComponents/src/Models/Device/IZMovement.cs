/*
 * Z motion: a state stream, a single step by direction, and continuous motion through StartMoving
 * and StopMoving.
 */
using System;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public interface IZMovement
    {
        IObservable<ZMovementState> States { get; }
        void MoveSingleStep(ZMovementDirection direction);
        void StartMoving(ZMovementDirection direction);
        void StopMoving();
    }
}
