/*
 * Exposes the observation method manager's state as ObservationMethodSelectionState and forwards
 * selection and sequence requests. The States projection stores each state's method list in
 * _methods as a side effect, and TrySelectObservationMethodAsync checks that list. Until something
 * subscribes to States and a state arrives, the list stays empty, so selecting a specific method
 * does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public sealed class ObservationMethodSelection : IObservationMethodSelection
    {
        private readonly IObservationMethodManager _observationMethodManager;

        /// <summary>
        /// Starts empty, so lookups work before the first state arrives.
        /// </summary>
        private IReadOnlyList<ObservationMethod> _methods = Array.Empty<ObservationMethod>();

        public ObservationMethodSelection(IObservationMethodManager observationMethodManager)
        {
            _observationMethodManager = observationMethodManager ?? throw new ArgumentNullException(nameof(observationMethodManager));
            States = _observationMethodManager.States.Select(state =>
            {
                _methods = state.ObservationMethods;
                return new ObservationMethodSelectionState(state.ActiveObservationMethodId, state.ObservationMethods);
            });
        }

        public IObservable<ObservationMethodSelectionState> States { get; }

        public Task TrySelectObservationMethodAsync(int? observationMethod)
        {
            if (observationMethod != null)
            {
                // Only the first method with the requested ID that can be selected is used. An
                // unknown ID, or one that cannot be selected, falls through to a completed task.
                foreach (var observationMethodToSelect in _methods.Where(m => m.Id == observationMethod && m.CanSelect))
                {
                    return _observationMethodManager.SetObservationMethodAsync(observationMethodToSelect.Id);
                }
            }
            else
            {
                // A null request skips the lookup and goes straight to the manager.
                return _observationMethodManager.SetObservationMethodAsync(null);
            }

            return Task.CompletedTask;
        }

        public Task TrySetSequence(IReadOnlyList<int> observationMethodIds)
        {
            if (observationMethodIds == null)
            {
                throw new ArgumentNullException(nameof(observationMethodIds));
            }

            // The ID list is handed over as given; nothing here checks it against the known
            // methods.
            return _observationMethodManager.SetSequence(observationMethodIds);
        }
    }
}
