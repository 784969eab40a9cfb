/*
 * Exposure target value as an observable state stream and an awaitable integer setter.
 */
using AppComponents.CameraParameters;
using System;
using System.Threading.Tasks;

namespace AppComponents.Models.Camera
{
    public interface IExposureTargetValue
    {
        IObservable<ExposureTargetValueState> States { get; }
        Task SetExposureTargetValue(int value);
    }
}
