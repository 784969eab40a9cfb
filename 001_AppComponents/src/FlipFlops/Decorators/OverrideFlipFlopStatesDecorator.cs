/*
 * Lets callers replace a flip-flop's state stream at runtime, while the stream captured at
 * construction stays available through OriginalStates.
 */
using System;
using Xv.Commands;

namespace AppComponents.FlipFlops.Decorators
{
    internal sealed class OverrideFlipFlopStatesDecorator<T> : FlipFlopDecoratorBase<T>, IOverrideFlipFlopStates
    {
        private IObservable<SwitchState> _flipFlopStates;

        public OverrideFlipFlopStatesDecorator(IFlipFlop<T> backend) : base(backend)
        {
            OriginalStates = Backend.States;
            _flipFlopStates = OriginalStates;
        }

        public IObservable<SwitchState> OriginalStates { get; }

        public void OverrideSwitchStatesWith(IObservable<SwitchState> switchStates)
        {
            _flipFlopStates = switchStates;
        }

        /// <summary>
        /// The field is read on every access, so only subscriptions made after
        /// OverrideSwitchStatesWith see the new stream, and earlier ones stay on the old one.
        /// </summary>
        public override IObservable<SwitchState> States => _flipFlopStates;
    }
}
