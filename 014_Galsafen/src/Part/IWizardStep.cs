/*
 * Declares a step with no members; instances appear in IWizard.WizardSteps lists.
 */
namespace Galsafen.Part
{
    public interface IWizardStep
    {
    }
}
