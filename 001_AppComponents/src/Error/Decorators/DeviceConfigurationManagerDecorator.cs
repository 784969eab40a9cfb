/*
 * Wraps the device-configuration manager so that every emitted configuration state is replaced by
 * its decorator, and the configuration switch routes its task through the ErrorRouter. The error
 * list stream passes through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Xv.Device;
using XV.Util;

namespace AppComponents.Error.Decorators
{
    internal class DeviceConfigurationManagerDecorator : IDeviceConfigurationManager
    {
        private readonly IDeviceConfigurationManager _backend;
        private readonly DecoratorMapper _mapper;
        private readonly ErrorRouter _errorRouter;



        public DeviceConfigurationManagerDecorator(IDeviceConfigurationManager backend, DecoratorMapper mapper, ErrorRouter errorRouter)
        {
            _backend = backend ?? throw new ArgumentNullException(nameof(backend));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
        }



        public IObservable<IReadOnlyList<DeviceError>> ErrorList => _backend.ErrorList;

        /// <summary>
        /// Each state in the stream is mapped at emission; the mapper cache makes a repeated state
        /// instance yield the same decorator.
        /// </summary>
        public IObservable<IDeviceConfigurationState> States => _backend.States.Select(s => DecorateState(s));

        public Task SetDeviceConfigurationAsync(string configuration)
        {
            return _errorRouter.PushTask(_backend.SetDeviceConfigurationAsync(configuration));
        }



        /// <summary>
        /// Decorating the state is what makes its ActiveConfiguration, and in turn that
        /// configuration's components, come back decorated.
        /// </summary>
        private IDeviceConfigurationState DecorateState(IDeviceConfigurationState state)
        {
            return _mapper.GetDecorator<IDeviceConfigurationState, DeviceConfigurationStateDecorator>(state);
        }
    }
}
