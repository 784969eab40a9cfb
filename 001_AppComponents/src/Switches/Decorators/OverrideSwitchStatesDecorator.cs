/*
 * Decorates a switch so that its state stream can be swapped. It starts by exposing the backend's
 * States and keeps that stream in OriginalStates. After OverrideSwitchStatesWith, it returns the
 * replacement instead.
 */
using System;

using Xv.Commands;



namespace AppComponents.Switches.Decorators
{
    internal sealed class OverrideSwitchStatesDecorator<T> : SwitchDecoratorBase<T>, IOverrideSwitchStates
    {
        public IObservable<SwitchState> OriginalStates { get; }


        #region OverrideSwitchStatesDecorator Members

        public OverrideSwitchStatesDecorator(ISwitch<T> backend)
            : base( backend ) {
            // Backend.States is read once here, so OriginalStates keeps the stream as it was at
            // construction.
            OriginalStates = Backend.States;
            _switchStates = OriginalStates;
        }


        public void OverrideSwitchStatesWith(IObservable<SwitchState> switchStates) {
            _switchStates = switchStates;
        }


        public override IObservable<SwitchState> States => _switchStates;

        #endregion



        #region Private fields

        IObservable<SwitchState> _switchStates;

        #endregion
    }
}
