/*
 * Device configuration: a state stream and an awaitable attempt to apply a configuration given as
 * a string.
 */
using System;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public interface IDeviceConfiguration
    {
        IObservable<IDeviceConfigurationState> States { get; }
        Task TrySetConfigurationAsync(string deviceConfiguration);
    }
}
