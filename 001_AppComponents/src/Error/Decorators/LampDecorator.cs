/*
 * Wraps a lamp so that intensity and on/off commands route their tasks through the ErrorRouter.
 * Unit identity, drive type and the state stream are read straight from the backend.
 */
using Dev;
using System;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Error.Decorators
{
    internal class LampDecorator : ILamp
    {
        private readonly Xv.Device.ILamp _backend;
        private readonly ErrorRouter _errorRouter;



        public LampDecorator(Xv.Device.ILamp backend, ErrorRouter errorRouter)
        {
            _backend = backend ?? throw new ArgumentNullException(nameof(backend));
            _errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
        }



        public string UnitName => _backend.UnitName;

        public MainId UnitMainId => _backend.UnitMainId;

        public int UnitSubId => _backend.UnitSubId;

        public DriveType DriveType => _backend.DriveType;

        public System.IObservable<Xv.Device.ILampState> States => _backend.States;

        /// <summary>
        /// The intensity value is passed unchecked; any range check is left to the backend.
        /// </summary>
        public Task SetIntensityAsync(int intensity)
        {
            return _errorRouter.PushTask(_backend.SetIntensityAsync(intensity));
        }

        public Task SetOnOffAsync(bool on)
        {
            return _errorRouter.PushTask(_backend.SetOnOffAsync(on));
        }
    }
}
