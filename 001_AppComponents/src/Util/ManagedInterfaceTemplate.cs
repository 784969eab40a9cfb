/*
 * Holds one integer state in a BehaviorSubject seeded with 42, so every new subscriber of States
 * immediately gets the latest value. SetCurrentStateAsync pushes synchronously and returns an
 * already completed task.
 */
using System;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace AppComponents.Util
{
    internal sealed class ManagedInterfaceTemplate : IManagedInterfaceTemplate, IDisposable
    {
        // --- Responsibilities ---
        // 1. Emit value on subscirbe

        private readonly BehaviorSubject<int> _states = new BehaviorSubject<int>(42);
        public IObservable<int> States => _states;

        public Task SetCurrentStateAsync(int state)
        {
            _states.OnNext(state);
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            _states.Dispose();
        }
    }
}
