/*
 * Wraps a rotating lamp so that each of its five commands (auto rotation, intensity, mode, on/off
 * and rotation) routes its task through the ErrorRouter. Identity, drive type and states are read
 * straight from the backend.
 */
using Dev;
using System;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Error.Decorators
{
    internal class RotoLampDecorator : IRotoLamp
    {
        private readonly IRotoLamp _backend;
        private readonly ErrorRouter _errorRouter;



        public RotoLampDecorator(IRotoLamp backend, ErrorRouter errorRouter)
        {
            _backend = backend ?? throw new ArgumentNullException(nameof(backend));
            _errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
        }



        public string UnitName => _backend.UnitName;

        public MainId UnitMainId => _backend.UnitMainId;

        public int UnitSubId => _backend.UnitSubId;

        public DriveType DriveType => _backend.DriveType;

        public System.IObservable<IRotoLampState> States => _backend.States;

        /// <summary>
        /// Every command here follows the same pattern: call the backend, then hand the returned
        /// task to the router.
        /// </summary>
        public Task SetAutoRotationAsync(AutoRotation rotation)
        {
            return _errorRouter.PushTask(_backend.SetAutoRotationAsync(rotation));
        }

        public Task SetIntensityAsync(int intensity)
        {
            return _errorRouter.PushTask(_backend.SetIntensityAsync(intensity));
        }

        public Task SetModeAsync(int modeId)
        {
            return _errorRouter.PushTask(_backend.SetModeAsync(modeId));
        }

        public Task SetOnOffAsync(bool on)
        {
            return _errorRouter.PushTask(_backend.SetOnOffAsync(on));
        }

        public Task SetRotationAsync(int rotation)
        {
            return _errorRouter.PushTask(_backend.SetRotationAsync(rotation));
        }
    }
}
