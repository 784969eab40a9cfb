/*
 * Publishes the number of elements in the interactive selection for each UI state and replays the
 * latest count to new subscribers.
 */
using System;
using Galsafen.Doc.Drawings;
using System.Reactive.Subjects;
using System.Reactive.Linq;

namespace AppComponents.Models.Annotation
{
    public class Selection : ISelection, IDisposable
    {
        private readonly IDisposable _serialDisposable;
        private readonly ReplaySubject<ulong> _selectionCountObservable;

        public Selection(IUIContext uiContext)
        {
            if (uiContext == null)
                throw new ArgumentNullException(nameof(uiContext));

            _selectionCountObservable = new ReplaySubject<ulong>(1);

            _serialDisposable = uiContext.InteractiveSelection.Subscribe(uiState =>
            {
                // A missing UI state or selection counts as 0 elements; Dispose ends the
                // subscription.
                ulong selectionCount = uiState?.InteractiveSelection?.Size ?? 0;
                _selectionCountObservable.OnNext(selectionCount);
            });
        }

        public IObservable<ulong> Count => _selectionCountObservable;

        public void Dispose()
        {
            _serialDisposable.Dispose();
        }
    }
}
