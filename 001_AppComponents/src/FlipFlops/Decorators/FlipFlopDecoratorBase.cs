/*
 * Serves as the base for flip-flop decorators. Every member of IFlipFlop<T> is virtual and
 * forwards to the wrapped Backend, so a derived decorator overrides only the members it changes
 * and passes the rest through.
 */
using System;
using System.Reactive;
using System.Threading.Tasks;
using Xv.Commands;

namespace AppComponents.FlipFlops.Decorators
{
    internal class FlipFlopDecoratorBase<T> : IFlipFlop<T>
    {
        public FlipFlopDecoratorBase(IFlipFlop<T> backend)
        {
            Backend = backend ?? throw new ArgumentNullException(nameof(backend));
        }

        /// <summary>
        /// Exposed so derived decorators can read the original values they replace.
        /// </summary>
        public IFlipFlop<T> Backend { get; }

        public virtual IObservable<Task> Executions => Backend.Executions;

        public virtual bool IsValid => Backend.IsValid; 

        public virtual string OffDescription => Backend.OffDescription;

        public virtual string OffIconName => Backend.OffIconName;

        public virtual string OffLabel => Backend.OffLabel;

        public virtual string OnDescription => Backend.OnDescription;

        public virtual string OnIconName => Backend.OnIconName;

        public virtual string OnLabel => Backend.OnLabel;

        public virtual IShortcutKey ShortcutKey => Backend.ShortcutKey;

        public virtual IObservable<SwitchState> States => Backend.States;

        public virtual Type SwitchType => Backend.SwitchType;

        /// <summary>
        /// The switching commands also forward unchanged unless overridden, and the returned task
        /// is the backend's own.
        /// </summary>
        public virtual Task SwitchAsync(bool toOn)
        {
            return Backend.SwitchAsync(toOn);
        }

        public virtual Task SwitchOnContinuousAsync()
        {
            return Backend.SwitchOnContinuousAsync();
        }
    }
}
