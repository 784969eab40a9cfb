/*
 * Wraps an IXvFlipFlop handler as an IFlipFlop. The constructor reads the handler's validity,
 * labels, descriptions, shortcut key and executions once, and exposes the handler itself as the
 * state stream. Switch requests go back to the handler as Switch.On or Switch.Off. The generic
 * subclass only records which flip-flop interface the instance stands for.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using AppComponents.Switches;
using Xv.Commands;

namespace AppComponents.FlipFlops
{
    internal sealed class XvFlipFlop<TFlipFlop> : XvFlipFlop, IFlipFlop<TFlipFlop>
    where TFlipFlop : IXvFlipFlop
    {
        public XvFlipFlop(IXvFlipFlop handler) : base(handler)
        {
        }

        /// <summary>
        /// Reports the generic argument, not the handler's runtime type.
        /// </summary>
        public override Type SwitchType => typeof(TFlipFlop);
    }

    internal abstract class XvFlipFlop : IFlipFlop
    {
        /// <summary>
        /// Set once in the constructor and captured over the handler, so both switch methods share
        /// one route to it.
        /// </summary>
        private Func<bool, Task> _switchFunction;

        public abstract Type SwitchType { get; }

        public string OffDescription { get; set; } = string.Empty;

        public string OffIconName { get; set; } = string.Empty;

        public string OnDescription { get; set; } = string.Empty;

        public string OnIconName { get; set; } = string.Empty;

        public XvFlipFlop(IXvFlipFlop flipFlopHandler)
        {
            // A null handler fails here, before any of its members are read.
            Handler = flipFlopHandler ?? throw new ArgumentNullException(nameof(flipFlopHandler));

            // Values copied here are a snapshot taken at construction, so later changes on the
            // handler do not show through these properties.
            IsValid = flipFlopHandler.IsValid;

            OffDescription = flipFlopHandler.GetDescription(Switch.Off);
            OffLabel = flipFlopHandler.GetLabel(Switch.Off);

            OnDescription = flipFlopHandler.GetDescription(Switch.On);
            OnLabel = flipFlopHandler.GetLabel(Switch.On);

            ShortcutKey = flipFlopHandler.ShortcutKey;
            Executions = flipFlopHandler.Executions;

            // Only compiles if the handler is itself an IObservable<SwitchState>. Subscribers
            // observe it directly.
            States = Handler;

            // Maps true to Switch.On and false to Switch.Off.
            _switchFunction = toOn =>
                flipFlopHandler.SwitchAsync(toOn ? Switch.On : Switch.Off);
        }

        public IObservable<Task> Executions { get; }

        protected IXvFlipFlop Handler { get; }

        public bool IsValid { get; }

        public string OffLabel { get; set; }

        public string OnLabel { get; set; }

        public IShortcutKey ShortcutKey { get; set; }

        public IObservable<SwitchState> States { get; }

        public Task SwitchAsync(bool toOn) => _switchFunction(toOn);

        /// <summary>
        /// Behaves exactly like SwitchAsync(true).
        /// </summary>
        public Task SwitchOnContinuousAsync() => _switchFunction(true);
    }
}
