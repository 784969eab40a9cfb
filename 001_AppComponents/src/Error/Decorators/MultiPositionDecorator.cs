/*
 * Decorates an IMultiPosition with central error reporting. The position command's task is handed
 * to the ErrorRouter, which publishes its exception if it faults. States, unit name, ids and drive
 * type are read from the backend on every access.
 */
using System;
using System.Threading.Tasks;
using Dev;
using Xv.Device;

namespace AppComponents.Error.Decorators
{
    internal sealed class MultiPositionDecorator : IMultiPosition
    {
        private readonly IMultiPosition _backend;
        private readonly ErrorRouter _errorRouter;

        public MultiPositionDecorator(IMultiPosition backend, ErrorRouter errorRouter)
        {
            _backend = backend ?? throw new ArgumentNullException(nameof(backend));
            _errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
        }

        #region implementation of IMultiPosition

        public IObservable<IMultiPositionState> States => _backend.States;

        public string UnitName => _backend.UnitName;

        public MainId UnitMainId => _backend.UnitMainId;

        public int UnitSubId => _backend.UnitSubId;

        public DriveType DriveType => _backend.DriveType;

        public Task SetPositionAsync(int position)
        {
            // Any position value is forwarded, and the decorator adds no checks of its own.
            return _errorRouter.PushTask(_backend.SetPositionAsync(position));
        }
        #endregion
    }
}
