/*
 * Polarizer and analyzer adjustment: a state stream plus an awaitable integer position setter.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Galsafen;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public interface IPolarizerAnalyzerAdjustment
    {
        IObservable<PolarizerAnalyzerState> States { get; }
        Task SetPositionAsync(int position);
    }
}
