/*
 * Decorates another switch so that callers can replace its description, icon name and label, or
 * force it to report itself invalid. Each override is stored in a field. While an override is
 * unset (null, or false for validity), the backend's value shows through unchanged.
 */
using Xv.Commands;



namespace AppComponents.Switches.Decorators
{
    internal sealed class OverrideSwitchIconNameDecorator<T> : SwitchDecoratorBase<T>, IOverrideSwitchProperties
    {
        #region OverrideSwitchIconNameDecorator Members

        public OverrideSwitchIconNameDecorator(ISwitch<T> backend)
            : base( backend )
        { }


        public override string Description => _description ?? base.Description;

        public override string IconName => _iconName ?? base.IconName;

        public override bool IsValid => !_setInvalid && base.IsValid;

        public override string Label => _label ?? base.Label;


        public void OverrideDescriptionWith(string description) {
            _description = description;
        }

        public void OverrideIconWith(string iconName) {
            _iconName = iconName;
        }

        /// <summary>
        /// Passing false lifts the forced invalidity, so IsValid then follows the backend again.
        /// </summary>
        public void OverrideIsValidWithFalse(bool setInvalid) {
            _setInvalid = setInvalid;
        }

        public void OverrideLabelWith(string label) {
            _label = label;
        }



        string _description;
        string _iconName;
        bool _setInvalid;
        string _label;
        #endregion
    }
}
