/*
 * Overrides the description, icon, label and validity of a wrapped command info. Each override is
 * read on every access, and the backend's value is used while it is unset.
 */
namespace AppComponents.Commands.Decorators
{
	internal sealed class OverrideCommandInfoProperties<T> : CommandInfoDecoratorBase<T>, IOverrideCommandInfoProperties
	{
		private string? _description;
		private string? _iconName;
		private bool _setInvalid;
		private string? _label;

		public OverrideCommandInfoProperties(ICommandInfo<T> backend) : base(backend)
		{
		}

		public override string Description => _description ?? base.Description;

		public override string IconName => _iconName ?? base.IconName;

		/// <summary>
		/// Validity can only be forced to false, never to true, so an invalid backend stays
		/// invalid. Passing false to OverrideIsValidWithFalse restores the backend's value.
		/// </summary>
		public override bool IsValid => _setInvalid == false && base.IsValid;

		public override string Label => _label ?? base.Label;

		public void OverrideDescriptionWith(string description)
		{
			_description = description;
		}

		public void OverrideIconWith(string iconName)
		{
			_iconName = iconName;
		}

		public void OverrideIsValidWithFalse(bool setInvalid)
		{
			_setInvalid = setInvalid;
		}

		public void OverrideLabelWith(string label)
		{
			_label = label;
		}
	}
}
