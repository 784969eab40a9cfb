/*
 * One observable stream per device kind, so consumers subscribe to whichever device they need,
 * from nosepiece and lamps to stages, changers, filter wheel, apertures and collar.
 */
using Xv.Device;
using System;

namespace AppComponents.Models.Device
{
    public interface IDeviceObservables
    {
        IObservable<INosepiece> Nosepieces { get; }
        /// <summary>
        /// Xv.Device is spelled out here and below because the enclosing namespace declares its own
        /// ILamp, IMagnificationChanger, IApertureStop and ICorrectionCollar, which unqualified
        /// names would bind to first.
        /// </summary>
        IObservable<Xv.Device.ILamp> ReflectedLamps { get; }
        IObservable<Xv.Device.ILamp> TransmittedLamps { get; }
        IObservable<IRotoLamp> RotationalLightSources { get; }
        IObservable<Xv.Device.IMagnificationChanger> MagnificationChangers { get; }
        IObservable<IDICSlider> DICSliders { get; }
        IObservable<IMicroscopeFrame> MicroscopeFrames { get; }
        IObservable<IXYStage> XYStages { get; }
        IObservable<IZStage> ZStages { get; }
        IObservable<ITiltAxis> TiltAxis { get; }
        IObservable<IContrastEnhancementChanger> ContrastEnhancementChangers { get; }
        IObservable<IObliquePositionChanger> ObliquePositionChangers { get; }
        IObservable<IDepthOfFocusChanger> DepthOfFocusChangers { get; }
        IObservable<IPolarizationAngleChanger> PolarizationAngleChangers { get; }
        IObservable<IFilterwheel> ReflectedFilterWheels { get; }
        IObservable<Xv.Device.IApertureStop> TransmittedAperture { get; }
        IObservable<Xv.Device.IApertureStop> ReflectedAperture { get; }
        IObservable<Xv.Device.ICorrectionCollar> CollectionCollar { get; }
    }
}
