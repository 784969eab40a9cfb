/*
 * Presents a rotational light source as a lamp with a percent-labelled intensity and an on/off
 * switch. Each source state is mapped to a LampState in which intensity counts as adjustable only
 * when the device supplies an intensity definition whose minimum is below its maximum. Setting the
 * intensity truncates the value to an integer before forwarding it, and switching on or off is
 * forwarded directly.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Xv;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public sealed class LampMixLightSource : ILamp
    {
        private readonly IRotationalLightSource _model;

        public LampMixLightSource(RotationalLightSource rotoLamp)
        {
            _model = rotoLamp ?? throw new ArgumentNullException(nameof(rotoLamp));
            States = rotoLamp.States.Select(s =>
            {
                var hasIntensityDefinition = s.DeviceState.Intensity != null;
                var minumum = hasIntensityDefinition ? s.DeviceState.Intensity.Definition.Minimum : 0;
                var maximum = hasIntensityDefinition ? s.DeviceState.Intensity.Definition.Maximum : 0;
                // Reuses the flag: a definition whose minimum is not below its maximum, for
                // example 0 to 0, counts as no adjustable range, and the intensity is then
                // reported as 0.
                hasIntensityDefinition = minumum < maximum;
                var intensity = hasIntensityDefinition ? s.DeviceState.Intensity.Value : 0;
                var on = s.DeviceState.On;

                return new LampState(s.ModelAvailability, hasIntensityDefinition, null, intensity, true, on, minumum, maximum, "%", s.LabelText);
            });
            IsAvailables = rotoLamp.IsAvailables;
        }

        public IObservable<bool> IsAvailables { get; private set; }

        public IObservable<LampState> States { get; }

        public System.Threading.Tasks.Task SetIntensityAsync(double intensity)
        {
            // The cast truncates toward zero, so 42.9 is sent as 42.
            return _model.SetIntensity((int)intensity);
        }

        public System.Threading.Tasks.Task SetOnAsync(bool on)
        {
            return _model.SwitchOnAsync(on);
        }
    }
}
