/*
 * Wraps a configuration state so that its active configuration is returned decorated via the
 * shared mapper, while the list of configuration names passes through.
 */
using System;
using System.Collections.Generic;
using Xv.Device;

namespace AppComponents.Error.Decorators
{
    internal class DeviceConfigurationStateDecorator : IDeviceConfigurationState
    {
        private readonly IDeviceConfigurationState _backend;
        private readonly DecoratorMapper _mapper;



        public DeviceConfigurationStateDecorator(IDeviceConfigurationState backend, DecoratorMapper mapper)
        {
            _backend = backend ?? throw new ArgumentNullException(nameof(backend));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }



        /// <summary>
        /// Not decorated
        /// </summary>
        public IReadOnlyList<string> Configurations => _backend.Configurations;

        /// <summary>
        /// A null active configuration is returned as null by the mapper.
        /// </summary>
        public IDeviceConfiguration ActiveConfiguration => _mapper.GetDecorator<IDeviceConfiguration, DeviceConfigurationDecorator>(_backend.ActiveConfiguration);
    }
}
