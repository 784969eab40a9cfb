/*
 * Holds the current interactive selection, creates the IApi that reads and edits it, and signals
 * when the selected elements change.
 */
using System;

namespace Galsafen.Doc.Drawings
{
    public interface IUIState
    {
        ISelection InteractiveSelection { get; }

        IApi CreateApi();
        IObservable<ISelection> SelectionElementsChanged { get; }
    }
}
