/*
 * Wraps a light manager, routing only the settings-dialog task through the ErrorRouter. The
 * capability checks, enable calls and table selection are synchronous and return the backend's
 * boolean results directly.
 */
using System;
using System.Threading.Tasks;
using Xv.Device;
using XV.Util;

namespace AppComponents.Error.Decorators
{
    internal class LightManagerDecorator : ILightManager
    {
        private readonly ILightManager _backend;
        private readonly ErrorRouter _errorRouter;



        public LightManagerDecorator(ILightManager backend, ErrorRouter errorRouter)
        {
            _backend = backend ?? throw new ArgumentNullException(nameof(backend));
            _errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
        }



        public IObservable<ILightManagerState> States => _backend.States;

        public bool CanEnableDia()
        {
            return _backend.CanEnableDia();
        }

        public bool CanEnableEpi()
        {
            return _backend.CanEnableEpi();
        }

        /// <summary>
        /// The backend's result is returned unchanged, so callers must check it themselves; nothing
        /// here routes a false result.
        /// </summary>
        public bool EnableDia(bool enable)
        {
            return _backend.EnableDia(enable);
        }

        public bool EnableEpi(bool enable)
        {
            return _backend.EnableEpi(enable);
        }

        public bool SelectTable(int tableId)
        {
            return _backend.SelectTable(tableId);
        }

        /// <summary>
        /// The only task-returning member, and therefore the only one passed through the router.
        /// </summary>
        public Task ShowSettingsDialogAsync()
        {
            return _errorRouter.PushTask(_backend.ShowSettingsDialogAsync());
        }
    }
}
