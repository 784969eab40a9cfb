/*
 * Exposes a stream of focus information.
 */
using Galsafen.Acquisition;
using System;

namespace AppComponents.Models.Acquisition
{
    public interface IFocusIndicator
    {
        IObservable<FocusInfo> FocusInfos { get; }
    }
}
