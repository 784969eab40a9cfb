/*
 * Passes the map-scanning state through from the backend. The single position command is routed
 * through the ErrorRouter, so a faulted task is also published on the router's error stream.
 */
using System;
using System.Threading.Tasks;
using Galsafen.Acquisition;

namespace AppComponents.Error.Decorators
{
    internal class MapScanSettingsDecorator : IMapScanningSettings
    {
        private readonly IMapScanningSettings _backend;
        private readonly ErrorRouter _errorRouter;

        public MapScanSettingsDecorator(IMapScanningSettings backend, ErrorRouter errorRouter)
        {
            _backend = backend ?? throw new ArgumentNullException(nameof(backend));
            _errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
        }

        public IObservable<IMapScanningState> State => _backend.State;

        public Task SetPositionAsync(MapScanningType mapPosition)
        {
            // The backend's task itself is returned, so awaiting callers see the same fault.
            return _errorRouter.PushTask(_backend.SetPositionAsync(mapPosition));
        }
    }
}
