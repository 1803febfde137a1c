/*
 * Contract for a settings panel: display name plus save, load and load-defaults.
 */
namespace Neurotec.Samples
{
	public interface SettingsPanelInterface
	{
		string DisplayName { get; }
		void SaveSettings();
		void LoadSettings();
		void LoadDefaultSettings();
	}
}
