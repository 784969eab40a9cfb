/*
 * Read-only snapshot of a nosepiece: its objective slots, current position and action state.
 */
using Xv.Device;
using System.Collections.Generic;

namespace AppComponents.Models.Device
{
    /// <summary>
    ///     State of a nosepiece.
    /// </summary>
    public readonly struct NosepieceState
    {
        /// <summary>
        /// Internal, so only this assembly creates snapshots; a slot maps to null when it holds no
        /// objective.
        /// </summary>
        internal NosepieceState(IReadOnlyDictionary<int, Objective?> slots, int position, ActionState actionState)
        {
            Slots = slots;
            Position = position;
            ActionState = actionState;
        }

        public ActionState ActionState { get; }

        public int Position { get; }

        public IReadOnlyDictionary<int, Objective?> Slots { get; }
    }
}
