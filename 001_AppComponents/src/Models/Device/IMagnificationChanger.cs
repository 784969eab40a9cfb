/*
 * Magnification changer: a state stream, plain slider/ROI and unit-name properties, and an
 * awaitable integer position setter.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public interface IMagnificationChanger
    {
        IObservable<MagnificationChangerState> States { get; }
        bool UseSliderAndRoiCommand { get; }
        string UnitName { get; }
        Task SetPositionAsync(int position);
    }
}
