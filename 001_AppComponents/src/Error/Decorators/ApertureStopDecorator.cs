/*
 * Wraps an IApertureStop so that each asynchronous command it forwards is also reported to a
 * shared ErrorRouter. State streams and unit identity pass straight through from the backend.
 * Callers still receive the backend's own task, so awaiting it surfaces the same fault as before.
 */
using System;
using System.Reactive;
using System.Threading.Tasks;
using Dev;
using Xv.Device;

namespace AppComponents.Error.Decorators
{
    internal sealed class ApertureStopDecorator : IApertureStop
    {
        private readonly IApertureStop _backend;
        private readonly ErrorRouter _errorRouter;

        public ApertureStopDecorator(IApertureStop backend, ErrorRouter errorRouter)
        {
            _backend = backend ?? throw new ArgumentNullException(nameof(backend));
            _errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
        }

        #region implementation of IApertureStop

        public IObservable<IApertureStopState> States => _backend.States;

        public string UnitName => _backend.UnitName;

        public MainId UnitMainId => _backend.UnitMainId;

        public int UnitSubId => _backend.UnitSubId;

        public DriveType DriveType => _backend.DriveType;

        public Task SetMaxModeAsync(bool active)
        {
            // The router attaches a fault watcher and hands back this very task, so the caller's
            // await is unaffected.
            return _errorRouter.PushTask(_backend.SetMaxModeAsync(active));
        }

        public Task SetPositionAsync(int position)
        {
            return _errorRouter.PushTask(_backend.SetPositionAsync(position));
        }
        #endregion
    }
}
