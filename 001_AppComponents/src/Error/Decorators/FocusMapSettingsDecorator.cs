/*
 * Wraps IFocusMapSettings so that activating the focus map or changing its density reports any
 * task fault to the shared ErrorRouter. The density state stream is exposed straight from the
 * backend.
 */
using System;
using System.Threading.Tasks;
using Galsafen.Acquisition;

namespace AppComponents.Error.Decorators
{
    internal class FocusMapSettingsDecorator : IFocusMapSettings
    {
        private readonly IFocusMapSettings _backend;
        private readonly ErrorRouter _errorRouter;

        public FocusMapSettingsDecorator(IFocusMapSettings backend, ErrorRouter errorRouter)
        {
            _backend = backend ?? throw new ArgumentNullException(nameof(backend));
            _errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
        }

        public IObservable<IFocusMapDensityState> State => _backend.State;

        public Task ActivateAsync(bool active)
        {
            // Both commands are handled the same way: the backend's task is watched for faults and
            // returned as is.
            return _errorRouter.PushTask(_backend.ActivateAsync(active));
        }

        public Task SetDensityAsync(FocusMapDensity focusMapDensity)
        {
            return _errorRouter.PushTask(_backend.SetDensityAsync(focusMapDensity));
        }
    }
}
