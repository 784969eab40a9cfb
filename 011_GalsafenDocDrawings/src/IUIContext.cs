/*
 * Exposes the interactive selection as an observable stream of IUIState values for subscribers.
 */
using System;

namespace Galsafen.Doc.Drawings
{
    public interface IUIContext
    {
        IObservable<IUIState> InteractiveSelection { get; }
    }
}
