/*
 * Roto lamp segments: availability and state streams, the offered segment types, and a synchronous
 * setter; IList is fully qualified because System.Collections.Generic is not imported.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Threading;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public interface IRotoLampSegmentSelect
    {
        IObservable<bool> IsAvailables { get; }
        System.Collections.Generic.IList<RotoLampSegmentType> AvailableSegmentTypes { get; }
        IObservable<RotationSegmentState> States { get; }
        void SetActiveSegmentType(RotoLampSegmentType type);
    }
}
