/*
 * Decorates an IDICSlider. Identity properties and the state stream come straight from the
 * backend. Both position commands are routed through the shared ErrorRouter, so their faults are
 * published centrally and also surface to whoever awaits them.
 */
using System;
using System.Threading.Tasks;
using Dev;
using Xv.Device;

namespace AppComponents.Error.Decorators
{
    internal class DICSliderDecorator : IDICSlider
    {
        private readonly IDICSlider _backend;
        private readonly ErrorRouter _errorRouter;

        public DICSliderDecorator(IDICSlider backend, ErrorRouter errorRouter)
        {
            _backend = backend ?? throw new ArgumentNullException(nameof(backend));
            _errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
        }

        public string UnitName => _backend.UnitName;

        public MainId UnitMainId => _backend.UnitMainId;

        public int UnitSubId => _backend.UnitSubId;

        public DriveType DriveType => _backend.DriveType;

        public IObservable<IDICSliderState> States => _backend.States;

        public Task SetInOutPositionAsync(bool in_position)
        {
            // The backend is called before PushTask runs, so an exception the backend throws
            // synchronously escapes to the caller without reaching the router.
            return _errorRouter.PushTask(_backend.SetInOutPositionAsync(in_position));
        }

        public Task SetPositionAsync(int position)
        {
            return _errorRouter.PushTask(_backend.SetPositionAsync(position));
        }
    }
}
