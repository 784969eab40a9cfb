/*
 * Wraps the observation-method manager so that both of its commands push their tasks to the
 * ErrorRouter, while the state stream passes through.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Error.Decorators
{
    internal class ObservationMethodManagerDecorator : IObservationMethodManager
    {
        private readonly IObservationMethodManager _backend;
        private readonly ErrorRouter _errorRouter;



        public ObservationMethodManagerDecorator(IObservationMethodManager backend, ErrorRouter errorRouter)
        {
            _backend = backend ?? throw new ArgumentNullException(nameof(backend));
            _errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
        }


        public IObservable<IObservationMethodState> States => _backend.States;


        /// <summary>
        /// A null id is forwarded as is; its meaning is up to the backend.
        /// </summary>
        public Task SetObservationMethodAsync(int? observationMethodId)
        {
            return _errorRouter.PushTask(_backend.SetObservationMethodAsync(observationMethodId));
        }

        /// <summary>
        /// The id sequence is passed on as given, in its given order.
        /// </summary>
        public Task SetSequence(IReadOnlyList<int> observationMethodIds)
        {
            return _errorRouter.PushTask(_backend.SetSequence(observationMethodIds));
        }
    }
}
