/*
 * Immutable snapshot of a light manager: the active table id, the reflected and transmitted flags
 * with their matching Can flags, a lock flag and the list of table items.
 */
using System.Collections.Generic;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public readonly struct LightManagerState
    {
        public LightManagerState(int activeTableId, bool canReflected, bool canTransmitted, bool isLocked, bool reflected, bool transmitted, IReadOnlyList<LightManagerTableItem> tables)
        {
            ActiveTableId = activeTableId;
            CanReflected = canReflected;
            CanTransmitted = canTransmitted;
            IsLocked = isLocked;
            Reflected = reflected;
            Transmitted = transmitted;
            // Stores the list reference as passed in; no copy is made here.
            Tables = tables;
        }

        public int ActiveTableId { get; }
        public bool CanReflected { get; }
        public bool CanTransmitted { get; }
        public bool IsLocked { get; }
        public bool Reflected { get; }
        public bool Transmitted { get; }
        public IReadOnlyList<LightManagerTableItem> Tables { get; }
    }
}
