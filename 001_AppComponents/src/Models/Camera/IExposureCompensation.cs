/*
 * Exposure compensation as an observable state stream and an integer setter that returns a task to
 * await.
 */
using AppComponents.CameraParameters;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AppComponents.Models.Camera
{
    public interface IExposureCompensation
    {
        IObservable<ExposureCompensationState> States { get; }
        Task SetExposureCompensation(int value);
    }
}
