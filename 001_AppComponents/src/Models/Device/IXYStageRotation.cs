/*
 * Publishes stage rotation as a stream of double ranges.
 */
using System;
using System.Collections.Generic;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public interface IXYStageRotation
    {
        IObservable<IDoubleRange> States { get; }
    }
}
