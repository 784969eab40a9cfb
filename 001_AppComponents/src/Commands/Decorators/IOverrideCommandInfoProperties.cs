/*
 * Lets a decorator replace a command info's icon, label and description, and flag it as invalid.
 */
namespace AppComponents.Commands.Decorators
{
	public interface IOverrideCommandInfoProperties
	{
	    void OverrideIconWith(string iconName);
        void OverrideLabelWith(string label);
	    void OverrideDescriptionWith(string description);
	    void OverrideIsValidWithFalse(bool setInvalid);
	}
}
