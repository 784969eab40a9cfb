/*
 * Forwards every member of ICorrectionCollar to the wrapped backend. The one command, a rotation,
 * also has its task handed to the shared ErrorRouter, so a failure appears on the router's error
 * stream.
 */
using System;
using System.Reactive;
using System.Threading.Tasks;
using Dev;
using Xv.Device;

namespace AppComponents.Error.Decorators
{
    internal sealed class CorrectionCollarDecorator : ICorrectionCollar
    {
        private readonly ICorrectionCollar _backend;
        private readonly ErrorRouter _errorRouter;

        public CorrectionCollarDecorator(ICorrectionCollar backend, ErrorRouter errorRouter)
        {
            _backend = backend ?? throw new ArgumentNullException(nameof(backend));
            _errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
        }

        #region implementation of ICorrectionCollar

        public IObservable<ICorrectionCollarState> States => _backend.States;

        public string UnitName => _backend.UnitName;

        public MainId UnitMainId => _backend.UnitMainId;

        public int UnitSubId => _backend.UnitSubId;

        public DriveType DriveType => _backend.DriveType;

        public Task SetRotationAsync(double rotationAngle)
        {
            // The returned task is the backend's own, so awaiting it still throws the original
            // failure.
            return _errorRouter.PushTask(_backend.SetRotationAsync(rotationAngle));
        }
        #endregion
    }
}
