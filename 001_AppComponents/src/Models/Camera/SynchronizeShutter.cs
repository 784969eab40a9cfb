/*
 * Exposes the synchronized shutter enable flag: whether the parameter exists, its current value,
 * and a setter that writes it. It also carries the SynchronizeShutterFrameRate model passed to the
 * constructor, unchanged and without a null check. One object therefore gives a view both the flag
 * and the related frame rate settings.
 */
using AppComponents.CameraParameters;
using System;
using System.Threading.Tasks;

namespace AppComponents.Models.Camera
{
    public sealed class SynchronizeShutter : ISynchronizeShutter
    {
        private readonly ICameraParameterCollection _parameters;
        public SynchronizeShutter(ICameraParameterCollection parameters, SynchronizeShutterFrameRate synchronizeShutterFrameRate)
        {
            _parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));
            IsAvailables = _parameters.SyncShutterIsEnabled.IsExistings;
            Values = _parameters.SyncShutterIsEnabled.Values;
            SynchronizeShutterFrameRate = synchronizeShutterFrameRate;
        }

        public IObservable<bool> IsAvailables { get; }

        public IObservable<bool> Values { get; }

        public SynchronizeShutterFrameRate SynchronizeShutterFrameRate { get; }

        public Task SetSynchronizeShutter(bool isEnabled)
        {
            return _parameters.SyncShutterIsEnabled.SetAsync(isEnabled);
        }
    }
}
