/*
 * Adapts the managed interface for views. Its integer state stream is mapped to SomeState values,
 * and integer writes are forwarded back to the same managed interface instance.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace AppComponents.Util
{
    internal sealed class ModelTemplate : IModelTemplate
    {
        // --- Responsibilities ---
        // 1. Pass an observable from view to view-model or vice versa with a possible transformation 

        private readonly IManagedInterfaceTemplate _managedInterfaceTemplate;

        public ModelTemplate(IManagedInterfaceTemplate managedInterfaceTemplate)
        {
            _managedInterfaceTemplate = managedInterfaceTemplate ?? throw new ArgumentNullException(nameof(managedInterfaceTemplate));

            // Select is lazy and subscribes separately for each subscriber. Each subscriber first
            // gets the subject's current value wrapped, for example 42 becomes a SomeState whose
            // IAmInteger is 42.
            States = _managedInterfaceTemplate.States.Select(s => new SomeState(s));
        }

        public IObservable<SomeState> States { get; }
        
        public Task DoSomethingWithInteger(int value)
        {
            return _managedInterfaceTemplate.SetCurrentStateAsync(value);
        }
    }
}
