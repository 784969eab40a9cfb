/*
 * Groups the Z stage stream and the movement model into one object, storing both as given without
 * null checks or subscriptions.
 */
using System;
using Xv.Device;

namespace AppComponents.Models.Device
{
    /// <summary>
    /// ZMovementControl class.
    /// </summary>
    public sealed class ZStageControl : IZStageControl
    {
        /// <summary>
        /// Public Constructor.
        /// </summary>
        public ZStageControl(IObservable<IZStage> zStage, ZMovementStage zMovementStage)
        {
            ZStage = zStage;
            ZMovement = zMovementStage;
        }

        /// <inheritdoc/>
        public IObservable<IZStage> ZStage { get; }

        /// <inheritdoc/>
        public IZMovement ZMovement { get; }
    }
}
