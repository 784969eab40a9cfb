/*
 * Observation method: a state stream, an awaitable selection whose id may be null, and an
 * awaitable attempt to set a sequence of ids.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public interface IObservationMethodSelection
    {
        IObservable<ObservationMethodSelectionState> States { get; }
        Task TrySelectObservationMethodAsync(int? observationMethod);
        Task TrySetSequence(IReadOnlyList<int> observationMethodIds);
    }
}
