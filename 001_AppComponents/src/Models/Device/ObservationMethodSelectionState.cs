/*
 * Immutable snapshot built from each observation method manager state: the nullable ID of the
 * active observation method and the list of available methods.
 */
using System.Collections.Generic;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public readonly struct ObservationMethodSelectionState
    {
        public ObservationMethodSelectionState(int? activeObservationMethodId, IReadOnlyList<ObservationMethod> observationMethods)
        {
            ActiveObservationMethodId = activeObservationMethodId;
            ObservationMethods = observationMethods;
        }

        public int? ActiveObservationMethodId { get; }

        public IReadOnlyList<ObservationMethod> ObservationMethods { get; }
    }
}
