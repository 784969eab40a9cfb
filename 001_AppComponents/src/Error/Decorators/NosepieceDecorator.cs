/*
 * Wraps a nosepiece so that position changes route their task through the ErrorRouter, while
 * identity, drive type and states pass through.
 */
using Dev;
using System;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Error.Decorators
{
    internal class NosepieceDecorator : INosepiece
    {
        private readonly INosepiece _backend;
        private readonly ErrorRouter _errorRouter;



        public NosepieceDecorator(INosepiece backend, ErrorRouter errorRouter)
        {
            _backend = backend ?? throw new ArgumentNullException(nameof(backend));
            _errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
        }



        public string UnitName => _backend.UnitName;

        public MainId UnitMainId => _backend.UnitMainId;

        public int UnitSubId => _backend.UnitSubId;

        public DriveType DriveType => _backend.DriveType;

        public System.IObservable<INosepieceState> States => _backend.States;

        /// <summary>
        /// The position value reaches the backend unchanged; validation is left to the backend.
        /// </summary>
        public Task SetPositionAsync(int position)
        {
            return _errorRouter.PushTask(_backend.SetPositionAsync(position));
        }
    }
}
