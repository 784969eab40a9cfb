/*
 * Presents a device configuration whose hardware components are replaced by error-routing
 * decorators obtained from the shared DecoratorMapper. Every getter reads the backend afresh and
 * asks the mapper for the decorator, so the same backend component keeps returning the same cached
 * wrapper while a replaced component gets a new one. Absent components stay null because the
 * mapper passes null through.
 */
using Dev;
using System;
using System.Collections.Generic;
using System.Linq;
using Xv.Device;
using XV.Util;

namespace AppComponents.Error.Decorators
{
    internal class DeviceConfigurationDecorator : IDeviceConfiguration
    {
        private readonly IDeviceConfiguration _backend;
        private readonly DecoratorMapper _mapper;



        public DeviceConfigurationDecorator(IDeviceConfiguration backend, DecoratorMapper mapper)
        {
            _backend = backend ?? throw new ArgumentNullException(nameof(backend));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }



        public string Name => _backend.Name;

        /// <summary>
        /// Not decorated
        /// </summary>
        public IMicroscopeFrame MicroscopeFrame => _backend.MicroscopeFrame;

        /// <summary>
        /// Components are resolved on each read rather than stored, so the decorator follows
        /// whatever the backend currently reports.
        /// </summary>
        public INosepiece Nosepiece => _mapper.GetDecorator<INosepiece, NosepieceDecorator>(_backend.Nosepiece);

        /// <summary>
        /// The transmitted and reflected lamps share a decorator type, but the cache is keyed by
        /// instance, so each lamp gets its own wrapper.
        /// </summary>
        public ILamp TransmittedLamp => _mapper.GetDecorator<ILamp, LampDecorator>(_backend.TransmittedLamp);

        public ILamp ReflectedLamp => _mapper.GetDecorator<ILamp, LampDecorator>(_backend.ReflectedLamp);

        public IRotoLamp RotoLamp => _mapper.GetDecorator<IRotoLamp, RotoLampDecorator>(_backend.RotoLamp);

        public IMagnificationChanger MagnificationChanger => _mapper.GetDecorator<IMagnificationChanger, MagnificationChangerDecorator>(_backend.MagnificationChanger);

        /// <summary>
        /// A null aperture stays null through the null-conditional; otherwise Match picks the
        /// branch for whichever case the union holds and rewraps the decorated value, e.g. an
        /// aperture stop comes back as a union holding an ApertureStopDecorator.
        /// </summary>
        public Union<IMultiPosition, IApertureStop> TransmittedAperture => _backend.TransmittedAperture?.Match(m => new Union<IMultiPosition, IApertureStop>(_mapper.GetDecorator<IMultiPosition, MultiPositionDecorator>(m)),
                                                                                                                a => new Union<IMultiPosition, IApertureStop>(_mapper.GetDecorator<IApertureStop, ApertureStopDecorator>(a)));

        /// <summary>
        /// A new list is built on each access, and null entries stay null; the backend list itself
        /// is dereferenced directly, so it must not be null.
        /// </summary>
        public IReadOnlyList<Union<IMultiPosition, IApertureStop>> ReflectedAperture => _backend.ReflectedAperture.Select(item => item?.Match(m => new Union<IMultiPosition, IApertureStop>(_mapper.GetDecorator<IMultiPosition, MultiPositionDecorator>(m)),
                                                                                                                                     a => new Union<IMultiPosition, IApertureStop>(_mapper.GetDecorator<IApertureStop, ApertureStopDecorator>(a)))).ToList();

        public IPolarizationAngleChanger PolarizationAngleChanger => _mapper.GetDecorator<IPolarizationAngleChanger, PolarizationAngleChangerDecorator>(_backend.PolarizationAngleChanger);

        public IDICSlider DICSlider => _mapper.GetDecorator<IDICSlider, DICSliderDecorator>(_backend.DICSlider);

        public IXYStage XYStage => _mapper.GetDecorator<IXYStage, XYStageDecorator>(_backend.XYStage);

        public IZStage ZStage => _mapper.GetDecorator<IZStage, ZStageDecorator>(_backend.ZStage);

        public ITiltAxis TiltAxis => _mapper.GetDecorator<ITiltAxis, TiltAxisDecorator>(_backend.TiltAxis);

        public IFilterwheel ReflectedFilterwheel => _mapper.GetDecorator<IFilterwheel, FilterWheelDecorator>(_backend.ReflectedFilterwheel);

        public ICorrectionCollar CorrectionCollar => _mapper.GetDecorator<ICorrectionCollar, CorrectionCollarDecorator>(_backend.CorrectionCollar);
    }
}
