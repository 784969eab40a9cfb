/*
 * Stage movement type: a stream of the active type, the fixed list of types, and a setter.
 */
using System;
using System.Collections.Generic;

namespace AppComponents.Models.Device
{
    public interface IStageMovementType
    {
        IObservable<StageMovement> ActiveMovementTypes { get; }
        IReadOnlyList<StageMovement> MovementTypes { get; }
        void SetMovementType(StageMovement type);
    }
}
