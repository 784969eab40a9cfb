/*
 * Turns the device configuration manager's stream of states into one observable per microscope
 * component, each emitting that component from the active configuration whenever it changes. Every
 * stream skips states with no active configuration, drops consecutive repeats with
 * DistinctUntilChanged, and is shared through Replay(1).AutoConnect(). As a result the States
 * subscription starts with the first subscriber, and later subscribers at once receive the latest
 * value. Three streams wrap a selected reflected-aperture device in a changer object and dispose
 * the previous wrapper when the selection changes. Two aperture streams reduce a union of device
 * kinds to its aperture-stop case.
 */
using Xv.Device;
using System;
using System.Linq;
using System.Reactive.Linq;

namespace AppComponents.Models.Device
{
    internal sealed class DeviceObservables : IDeviceObservables
    {
        public DeviceObservables(IDeviceConfigurationManager deviceConfigurationManager)
        {
            // A null manager is rejected at once, since every pipeline below reads its States.
            if (deviceConfigurationManager == null)
            {
                throw new ArgumentNullException(nameof(deviceConfigurationManager));
            };

            // The nosepiece and frame are paired before DistinctUntilChanged, so a change to
            // either one produces a new Nosepiece; for example, swapping only the frame rebuilds
            // the wrapper with the new frame group. A missing nosepiece yields null, and a missing
            // frame passes a null frame group.
            Nosepieces = deviceConfigurationManager.States
                .Where(s => s.ActiveConfiguration != null)
                .Select(s => (s.ActiveConfiguration.Nosepiece, s.ActiveConfiguration.MicroscopeFrame))
                .DistinctUntilChanged()
                .Select(n => n.Item1 != null ? new Nosepiece(n.Item1, n.Item2?.FrameGroup) : null)
                .Replay(1)
                .AutoConnect();

            // Same shape as the other plain streams: skip states without an active configuration,
            // project one device, suppress consecutive equal values, then replay the last one.
            // Null passes through, so subscribers receive null when the configuration has no such
            // lamp.
            ReflectedLamps = deviceConfigurationManager.States
                .Where(s => s.ActiveConfiguration != null)
                .Select(s => s.ActiveConfiguration.ReflectedLamp)
                .DistinctUntilChanged()
                .Replay(1)
                .AutoConnect();

            TransmittedLamps = deviceConfigurationManager.States
                .Where(s => s.ActiveConfiguration != null)
                .Select(s => s.ActiveConfiguration.TransmittedLamp)
                .DistinctUntilChanged()
                .Replay(1)
                .AutoConnect();

            RotationalLightSources = deviceConfigurationManager.States
                .Where(s => s.ActiveConfiguration != null)
                .Select(s => s.ActiveConfiguration.RotoLamp)
                .DistinctUntilChanged()
                .Replay(1)
                .AutoConnect();

            MagnificationChangers = deviceConfigurationManager.States
                .Where(s => s.ActiveConfiguration != null)
                .Select(s => s.ActiveConfiguration.MagnificationChanger)
                .DistinctUntilChanged()
                .Replay(1)
                .AutoConnect();

            DICSliders = deviceConfigurationManager.States
                .Where(s => s.ActiveConfiguration != null)
                .Select(s => s.ActiveConfiguration.DICSlider)
                .DistinctUntilChanged()
                .Replay(1)
                .AutoConnect();

            MicroscopeFrames = deviceConfigurationManager.States
                .Where(s => s.ActiveConfiguration != null)
                .Select(s => s.ActiveConfiguration.MicroscopeFrame)
                .DistinctUntilChanged()
                .Replay(1)
                .AutoConnect();

            XYStages = deviceConfigurationManager.States
                .Where(s => s.ActiveConfiguration != null)
                .Select(s => s.ActiveConfiguration.XYStage)
                .DistinctUntilChanged()
                .Replay(1)
                .AutoConnect();

            ZStages = deviceConfigurationManager.States
                .Where(s => s.ActiveConfiguration != null)
                .Select(s => s.ActiveConfiguration.ZStage)
                .DistinctUntilChanged()
                .Replay(1)
                .AutoConnect();

            TiltAxis = deviceConfigurationManager.States
                .Where(s => s.ActiveConfiguration != null)
                .Select(s => s.ActiveConfiguration.TiltAxis)
                .DistinctUntilChanged()
                .Replay(1)
                .AutoConnect();
                
            // Picks the first reflected-aperture entry whose multi-position case has unit main id
            // 27_606; aperture-stop entries map to null and never match. If nothing matches,
            // FirstOrDefault yields null, which flows on as the "no device" value.
            ContrastEnhancementChangers = deviceConfigurationManager.States
                .Where(s => s.ActiveConfiguration != null)
                .Select(s => s.ActiveConfiguration.ReflectedAperture.FirstOrDefault(
                    device => device.Match(
                        multiposition => multiposition,
                        apertureStop => null as IMultiPosition)?.UnitMainId == (Dev.MainId)27_606))
                .DistinctUntilChanged()
                .Scan((ContrastEnhancementChanger)null, (previous, union) =>
                {
                    // Scan carries the wrapper built for the previous selection so it can be
                    // disposed before the next one is made; the null seed means the first
                    // selection disposes nothing.
                    previous?.Dispose();
                    return union?.Match(
                        multiposition => new ContrastEnhancementChanger(multiposition),
                        apertureStop => null as ContrastEnhancementChanger);
                })
                .Replay(1)
                .AutoConnect();

            // Selects by the same unit main id as the contrast enhancement stream, so both streams
            // wrap the same device in different changer types, each with its own disposal chain.
            ObliquePositionChangers = deviceConfigurationManager.States
                .Where(s => s.ActiveConfiguration != null)
                .Select(s => s.ActiveConfiguration.ReflectedAperture.FirstOrDefault(
                    device => device.Match(
                        multiposition => multiposition,
                        apertureStop => null as IMultiPosition)?.UnitMainId == (Dev.MainId)27_606))
                .DistinctUntilChanged()
                .Scan((ObliquePositionChanger)null, (previous, union) =>
                {
                    // A null selection still disposes the earlier wrapper and then emits null.
                    previous?.Dispose();
                    return union?.Match(
                        multiposition => new ObliquePositionChanger(multiposition),
                        apertureStop => null as ObliquePositionChanger);
                })
                .Replay(1)
                .AutoConnect();

            // Differs from the two streams above only in the unit main id it looks for, 27_610,
            // and in wrapping the match as a DepthOfFocusChanger.
            DepthOfFocusChangers = deviceConfigurationManager.States
                .Where(s => s.ActiveConfiguration != null)
                .Select(s => s.ActiveConfiguration.ReflectedAperture.FirstOrDefault(
                    device => device.Match(
                        multiposition => multiposition,
                        apertureStop => null as IMultiPosition)?.UnitMainId == (Dev.MainId)27_610))
                .DistinctUntilChanged()
                .Scan((DepthOfFocusChanger)null, (previous, union) =>
                {
                    previous?.Dispose();
                    return union?.Match(
                        multiposition => new DepthOfFocusChanger(multiposition),
                        apertureStop => null as DepthOfFocusChanger);
                })
                .Replay(1)
                .AutoConnect();

            PolarizationAngleChangers = deviceConfigurationManager.States
                .Where(s => s.ActiveConfiguration != null)
                .Select(s => s.ActiveConfiguration.PolarizationAngleChanger)
                .DistinctUntilChanged()
                .Replay(1)
                .AutoConnect();

            ReflectedFilterWheels = deviceConfigurationManager.States
                .Where(s => s.ActiveConfiguration != null)
                .Select(s => s.ActiveConfiguration.ReflectedFilterwheel)
                .DistinctUntilChanged()
                .Replay(1)
                .AutoConnect();

            // The transmitted aperture is a single union value; only its aperture-stop case is
            // passed on, and a multi-position device becomes null. The mapping comes after
            // DistinctUntilChanged, so two different multi-position devices in a row emit null
            // twice.
            TransmittedAperture = deviceConfigurationManager.States
                .Where(s => s.ActiveConfiguration != null)
                .Select(s => s.ActiveConfiguration.TransmittedAperture)
                .DistinctUntilChanged()
                .Select(union => union?.Match(
                    multiposition => null as Xv.Device.IApertureStop,
                    apertureStop => apertureStop))
                .Replay(1)
                .AutoConnect();

            // Only the first reflected-aperture entry is considered, whatever its kind: if it is a
            // multi-position device the stream emits null even when an aperture stop follows it,
            // and an empty list also gives null.
            ReflectedAperture = deviceConfigurationManager.States
                .Where(s => s.ActiveConfiguration != null)
                .Select(s => s.ActiveConfiguration.ReflectedAperture.FirstOrDefault())
                .DistinctUntilChanged()
                .Select(union => union?.Match(
                    multiposition => null as Xv.Device.IApertureStop,
                    apertureStop => apertureStop))
                .Replay(1)
                .AutoConnect();

            CollectionCollar = deviceConfigurationManager.States
                .Where(s => s.ActiveConfiguration != null)
                .Select(s => s.ActiveConfiguration.CorrectionCollar)
                .DistinctUntilChanged()
                .Replay(1)
                .AutoConnect();
        }

        public IObservable<INosepiece> Nosepieces { get; }

        public IObservable<Xv.Device.ILamp> ReflectedLamps { get; }

        public IObservable<Xv.Device.ILamp> TransmittedLamps { get; }

        public IObservable<IRotoLamp> RotationalLightSources { get; }

        public IObservable<Xv.Device.IMagnificationChanger> MagnificationChangers { get; }

        public IObservable<IDICSlider> DICSliders { get; }

        public IObservable<IMicroscopeFrame> MicroscopeFrames { get; }

        public IObservable<IXYStage> XYStages { get; }

        public IObservable<IZStage> ZStages { get; }

        public IObservable<ITiltAxis> TiltAxis { get; }

        /// <summary>
        /// Values from the three changer streams are created by the pipelines above and disposed
        /// there as soon as the selection changes.
        /// </summary>
        public IObservable<IContrastEnhancementChanger> ContrastEnhancementChangers { get; }

        public IObservable<IObliquePositionChanger> ObliquePositionChangers { get; }

        public IObservable<IDepthOfFocusChanger> DepthOfFocusChangers { get; }

        public IObservable<IPolarizationAngleChanger> PolarizationAngleChangers { get; }

        public IObservable<IFilterwheel> ReflectedFilterWheels { get; }

        public IObservable<Xv.Device.IApertureStop> TransmittedAperture { get; }

        public IObservable<Xv.Device.IApertureStop> ReflectedAperture { get; }

        public IObservable<Xv.Device.ICorrectionCollar> CollectionCollar { get; } 
    }
}
