/*
 * Adapts a handler into the app's switch interfaces. The constructor copies the handler's
 * description, label, shortcut key, validity and execution stream. It also builds two delegates
 * that translate switch calls into the handler's own API. States exposes the handler itself as the
 * observable, and the generic subclass adds only its type argument as SwitchType.
 */
using System;
using System.Threading.Tasks;

using Xv.Commands;



namespace AppComponents.Switches
{
    internal abstract class XvSwitch : ISwitch, ISwitchLogic
    {
        public abstract Type SwitchType { get; }


        #region ISwitch Interface

        public string Description { get; set; } = string.Empty;

        public string IconName { get; set; } = string.Empty;

        #endregion // ISwitch Interface



        #region ISwitchLogic Interface

        public IObservable<Task> Executions { get; }

        public bool IsValid { get; }

        public string Label { get; set; }

        public IShortcutKey ShortcutKey { get; set; }

        /// <summary>
        /// The handler itself is returned as the state stream, so states come live from it rather
        /// than from a copy.
        /// </summary>
        public IObservable<SwitchState> States => Handler;

        public Task SwitchAsync(bool toOn) {
            return _switchFunction( toOn );
        }

        public Task SwitchOnContinuousAsync() {
            return _switchOnContiuouslyFunction();
        }

        #endregion // ISwitchLogic Interface



        #region XvSwitch Members

        public XvSwitch(IXvSwitch switchHandler) {
            Handler = switchHandler ?? throw new ArgumentNullException( nameof( switchHandler ) );
            Description = switchHandler.GetDescription();
            Label = switchHandler.GetLabel();
            ShortcutKey = switchHandler.ShortcutKey;
            // Validity is read once at construction; it is get-only, so later changes on the
            // handler do not show through.
            IsValid = switchHandler.IsValid;
            Executions = switchHandler.Executions;

            _switchFunction =
                ( bool toOn ) => {
                    // The boolean is translated to the handler's Switch value: true becomes
                    // Switch.On, false becomes Switch.Off.
                    var sw = toOn ? Switch.On : Switch.Off;
                    return switchHandler.SwitchAsync( sw );
                };

            _switchOnContiuouslyFunction =
                () => {
                    return switchHandler.SwitchOnContinuousAsync();
                };
        }



        protected IXvSwitch Handler { get; }

        #endregion // XvSwitch Members



        #region Private fields

        Func<bool, Task> _switchFunction;
        Func<Task> _switchOnContiuouslyFunction;

        #endregion
    }



    internal sealed class XvSwitch<TSwitch> : XvSwitch, ISwitch<TSwitch>
        where TSwitch : IXvSwitch
    {
        #region XvSwitch Members

        public XvSwitch(IXvSwitch handler)
            : base( handler ) { }


        /// <summary>
        /// The type argument, not the handler's runtime type, is what callers see as SwitchType.
        /// </summary>
        public override Type SwitchType => typeof( TSwitch );

        #endregion
    }
}
