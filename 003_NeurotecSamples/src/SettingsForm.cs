/*
 * Builds a tabbed dialog for one settings group: Extraction gets four extractor panels and
 * Matching gets five matcher panels. Each panel must implement SettingsPanelInterface, because the
 * form casts each tab's first control to it for the tab name, Defaults and OK. Cancel closes
 * without saving anything. The window is sized to fit the largest panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Neurotec.Samples
{
	/// <summary>
	/// Hosts the settings panels of one group, one tab each, opened at the panel named by its
	/// DisplayName. OK saves every panel, Defaults loads the defaults into the shown panel.
	/// </summary>
	public class SettingsForm : Form
	{
		public enum SettingsGroup
		{
			Extraction,
			Matching
		}

		private readonly TabControl tabControl = new TabControl();

		internal SettingsForm(SettingsGroup group)
		{
			Text = group + " settings";
			FormBorderStyle = FormBorderStyle.Sizable;
			MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			tabControl.Dock = DockStyle.Fill;
			Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 35 };
			Button btnDefaults = new Button { Name = "btnDefaults", Text = "Defaults", Location = new Point(6, 6), Anchor = AnchorStyles.Left | AnchorStyles.Bottom };
			Button btnOk = new Button { Name = "btnOk", Text = "OK", Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
			Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
			// Defaults acts on the selected tab only. Other tabs keep their values.
			btnDefaults.Click += (sender, e) => ((SettingsPanelInterface)tabControl.SelectedTab.Controls[0]).LoadDefaultSettings();
			btnOk.Click += btnOk_Click;
			buttons.Controls.AddRange(new Control[] { btnDefaults, btnOk, btnCancel });
			Controls.Add(tabControl);
			Controls.Add(buttons);
			AcceptButton = btnOk;
			CancelButton = btnCancel;

			if (group == SettingsGroup.Extraction)
			{
				AddPanels(new Fingers.ExtractorParametersPanel(), new Faces.ExtractorParametersPanel(), new Irises.ExtractorParametersPanel(), new Palms.ExtractorParametersPanel());
			}
			else
			{
				AddPanels(new Matching.GeneralParametersPanel(), new Matching.RemoteMatcherParametersPanel(), new Fingers.MatcherParametersPanel(), new Irises.MatcherParametersPanel(), new Palms.MatcherParametersPanel());
			}
			// Placed once AddPanels has set the window size. The right anchors keep these offsets
			// when the window is resized.
			btnCancel.Location = new Point(buttons.ClientSize.Width - 81, 6);
			btnOk.Location = new Point(buttons.ClientSize.Width - 162, 6);
		}

		private void AddPanels(params UserControl[] panels)
		{
			Size size = Size.Empty;
			foreach (UserControl panel in panels)
			{
				TabPage page = new TabPage(((SettingsPanelInterface)panel).DisplayName) { Name = ((SettingsPanelInterface)panel).DisplayName };
				panel.Dock = DockStyle.Fill;
				// Takes the largest width and height over all panels. For example, 300x200 and
				// 450x150 give 450x200, so the client area is 470x270, with the width never below
				// 400.
				size = new Size(Math.Max(size.Width, panel.Width), Math.Max(size.Height, panel.Height));
				page.Controls.Add(panel);
				tabControl.TabPages.Add(page);
			}
			ClientSize = new Size(Math.Max(size.Width + 20, 400), size.Height + 70);
		}

		public string SelectedPanel
		{
			get { return tabControl.SelectedTab.Name; }
			// An unknown name leaves the current tab, which is the first one when the dialog
			// opens.
			set { if (tabControl.TabPages.ContainsKey(value)) tabControl.SelectedTab = tabControl.TabPages[value]; }
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			foreach (TabPage page in tabControl.TabPages)
			{
				((SettingsPanelInterface)page.Controls[0]).SaveSettings();
			}
			// Every tab is saved before DialogResult is set, and setting it closes the modal
			// dialog.
			DialogResult = DialogResult.OK;
		}

		public static void ShowSettingsForm(IWin32Window owner, SettingsGroup group, string panelName)
		{
			using (SettingsForm form = new SettingsForm(group))
			{
				// panelName must match a panel's DisplayName to open on that tab.
				form.SelectedPanel = panelName;
				form.ShowDialog(owner);
			}
		}
	}
}
