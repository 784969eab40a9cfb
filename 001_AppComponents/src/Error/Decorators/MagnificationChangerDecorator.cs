/*
 * Wraps a magnification changer so that its two commands, setting the magnification list and
 * selecting a position, push their tasks to the ErrorRouter. Identity, drive type, the
 * fixed-magnification flag and states pass straight through.
 */
using Dev;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Error.Decorators
{
    internal class MagnificationChangerDecorator : IMagnificationChanger
    {
        private readonly IMagnificationChanger _backend;
        private readonly ErrorRouter _errorRouter;



        public MagnificationChangerDecorator(IMagnificationChanger backend, ErrorRouter errorRouter)
        {
            _backend = backend ?? throw new ArgumentNullException(nameof(backend));
            _errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
        }



        public string UnitName => _backend.UnitName;

        public MainId UnitMainId => _backend.UnitMainId;

        public int UnitSubId => _backend.UnitSubId;

        public DriveType DriveType => _backend.DriveType;

        public bool FixedMagnifications => _backend.FixedMagnifications;

        public System.IObservable<IMagnificationChangerState> States => _backend.States;

        /// <summary>
        /// The magnification list reaches the backend as given.
        /// </summary>
        public Task SetMagnificationsAsync(IReadOnlyList<double> magnifications)
        {
            return _errorRouter.PushTask(_backend.SetMagnificationsAsync(magnifications));
        }

        /// <summary>
        /// The position number is forwarded without any bounds check.
        /// </summary>
        public Task SetPositionAsync(int position)
        {
            return _errorRouter.PushTask(_backend.SetPositionAsync(position));
        }
    }
}
