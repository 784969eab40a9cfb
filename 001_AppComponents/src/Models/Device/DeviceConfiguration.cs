/*
 * Adapts a device configuration manager to the app's configuration interface, passing the
 * manager's state stream straight through and forwarding configuration requests to it unchanged.
 */
using System;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Models.Device
{
    /// <summary>
    ///DeviceConfiguration class.
    /// </summary>
    /// <inheritdoc cref="IDeviceConfiguration" />
    internal sealed class DeviceConfiguration : IDeviceConfiguration
    {
        private readonly IDeviceConfigurationManager _deviceConfigurationManager;

        /// <summary>
        /// Public Constructor.
        /// </summary>
        public DeviceConfiguration(IDeviceConfigurationManager manager)
        {
            _deviceConfigurationManager =  manager ?? throw new ArgumentNullException(nameof(manager));
            // The stream reference is read once here; the property is get-only, so it keeps this
            // first value.
            States = _deviceConfigurationManager.States;
        }

        /// <inheritdoc/>
        public IObservable<IDeviceConfigurationState> States { get; }

        /// <inheritdoc />
        public Task TrySetConfigurationAsync(string deviceConfiguration)
        {
            return _deviceConfigurationManager.SetDeviceConfigurationAsync(deviceConfiguration);
        }
    }
}
