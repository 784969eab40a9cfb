/*
 * Base class for switch decorators. Every member is virtual and delegates to the wrapped backend,
 * including the switching calls. A subclass therefore overrides only what it changes and passes
 * everything else through unchanged.
 */
using System;
using System.Threading.Tasks;

using Xv.Commands;



namespace AppComponents.Switches.Decorators
{
    internal class SwitchDecoratorBase<T> : ISwitch<T>, ISwitchLogic
    {
        #region SwitchDecoratorBase Members

        public SwitchDecoratorBase(ISwitch<T> backend) {
            // A null backend is rejected here, so every delegating member can use Backend without
            // a check.
            Backend = backend ?? throw new ArgumentNullException( nameof( backend ) );
        }


        public ISwitch<T> Backend { get; }     // The is the underlying ISwitch to decorate.



        public virtual string Description => Backend.Description;

        public virtual IObservable<Task> Executions => Backend.Executions;

        public virtual string IconName => Backend.IconName;

        public virtual bool IsValid => Backend.IsValid;

        public virtual string Label => Backend.Label;

        public virtual IShortcutKey ShortcutKey => Backend.ShortcutKey;

        public virtual IObservable<SwitchState> States => Backend.States;

        public virtual Type SwitchType => Backend.SwitchType;

        /// <summary>
        /// The Task comes straight from the backend, so awaiting it waits for the backend's own
        /// switch.
        /// </summary>
        public virtual Task SwitchAsync(bool toOn) {
            return Backend.SwitchAsync( toOn );
        }

        public virtual Task SwitchOnContinuousAsync() {
            return Backend.SwitchOnContinuousAsync();
        }

        #endregion
    }
}
