/*
 * Three wizard flows; WizardForm prefixes the window title by the current one.
 */
namespace Neurotec.Samples
{
	public enum WizardScenario
	{
		Enroll,
		Identify,
		Verify
	}
}
