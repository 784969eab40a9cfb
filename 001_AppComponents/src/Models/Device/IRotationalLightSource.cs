/*
 * Rotational light source: availability and state streams, a read-write step-size index, and
 * awaitable calls for power, intensity, mode, rotation and auto-rotation.
 */
using System;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public interface IRotationalLightSource
    {
        IObservable<Boolean> IsAvailables { get; }
        IObservable<RotationalLightSourceState> States { get; }
        int StepSizeIndex { get; set; }
        Task SwitchOnAsync(Boolean on);
        Task SetIntensity(int intensity);
        Task SetModeAsync(int mode);
        Task SetRotationAsync(int rotation);
        Task SetAutoRotationAsync(AutoRotation autoRotation);
    }
}
