/*
 * Builds the main window and runs one wizard per scenario button. The connection boxes are filled
 * from Connection.Settings at start-up, and they are written back before each run and when the
 * window closes. Each scenario runs in a fixed order: SaveSettings, then PrepareWizardData, which
 * fills WizardData and configures ClusterClient, then CreatePages and the WizardForm, and finally
 * WizardData is cleared. Server and database connection objects are never kept:
 * GetServerConnection and GetDatabaseConnection build new ones from the current box values on
 * every call, including each time a table or column list is opened.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Neurotec.Samples.Matching;
using ConnectionSettings = Neurotec.Samples.Connection.Settings;

namespace Neurotec.Samples
{
	/// <summary>
	/// The main window: choose Enrollment, Identification or Verification, and the connection they
	/// use (the local template store, or a remote matching server with its database), kept in
	/// Connection.Settings. Each scenario runs the wizard once.
	/// </summary>
	public class MainForm : Form
	{
		/// <summary>
		/// Checked at creation, so the local store is used when no saved choice loads.
		/// </summary>
		private readonly RadioButton rbLocal = new RadioButton { Text = "Local template store", AutoSize = true, Checked = true };
		private readonly RadioButton rbRemote = new RadioButton { Text = "Remote matching server", AutoSize = true };
		private readonly TextBox tbServerAddress = new TextBox();
		/// <summary>
		/// 65535 is the highest TCP port. A saved port outside 0–65535 makes the Value setter
		/// throw, which LoadSettings swallows.
		/// </summary>
		private readonly NumericUpDown nudClientPort = new NumericUpDown { Maximum = 65535 };
		private readonly NumericUpDown nudAdminPort = new NumericUpDown { Maximum = 65535 };
		private readonly ComboBox cbDbType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
		private readonly TextBox tbDbServer = new TextBox();
		private readonly TextBox tbDbName = new TextBox();
		private readonly TextBox tbDbUser = new TextBox();
		private readonly TextBox tbDbPassword = new TextBox { UseSystemPasswordChar = true };
		/// <summary>
		/// The table and column boxes stay editable, so a name can be typed in. Their lists are
		/// only filled when the drop-down opens.
		/// </summary>
		private readonly ComboBox cbTable = new ComboBox();
		private readonly ComboBox cbIdField = new ComboBox();
		private readonly ComboBox cbTemplateField = new ComboBox();
		private readonly ComboBox cbHashField = new ComboBox();
		private readonly TableLayoutPanel remotePanel = new TableLayoutPanel { ColumnCount = 2, Dock = DockStyle.Fill, AutoScroll = true };
		/// <summary>
		/// Created on the first local run and reused for every later run of this window.
		/// </summary>
		private Database _database;

		public MainForm()
		{
			Text = "Biometric wizard";
			ClientSize = new Size(460, 520);
			StartPosition = FormStartPosition.CenterScreen;
			Icon = Properties.Resources.icon;

			FlowLayoutPanel scenarios = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 40, Padding = new Padding(6) };
			AddButton(scenarios, "Enrollment", (s, e) => StartWizard(WizardScenario.Enroll));
			AddButton(scenarios, "Identification", (s, e) => StartWizard(WizardScenario.Identify));
			AddButton(scenarios, "Verification", (s, e) => StartWizard(WizardScenario.Verify));
			AddButton(scenarios, "About", (s, e) => AboutBox.Show(this));

			GroupBox gbConnection = new GroupBox { Text = "Connection", Dock = DockStyle.Fill };
			FlowLayoutPanel choice = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 28 };
			choice.Controls.AddRange(new Control[] { rbLocal, rbRemote });
			// Only the remote panel needs toggling, because the two radio buttons share a
			// container and uncheck each other.
			rbRemote.CheckedChanged += (s, e) => remotePanel.Enabled = rbRemote.Checked;
			remotePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130));
			remotePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			AddRow("Server address", tbServerAddress);
			AddRow("Client port", nudClientPort);
			AddRow("Admin port", nudAdminPort);
			// An empty label puts the button in the value column. AddRow docks it left at its
			// natural width.
			AddRow("", NewButton("Check server", btnCheckServer_Click));
			AddRow("Database type", cbDbType);
			AddRow("Database server", tbDbServer);
			AddRow("Database", tbDbName);
			AddRow("User", tbDbUser);
			AddRow("Password", tbDbPassword);
			AddRow("", NewButton("Check database", btnCheckDatabase_Click));
			AddRow("Table", cbTable);
			AddRow("ID column", cbIdField);
			AddRow("Template column", cbTemplateField);
			AddRow("Hash column", cbHashField);
			remotePanel.Controls.Add(new Label());
			gbConnection.Controls.Add(remotePanel);
			gbConnection.Controls.Add(choice);
			Controls.Add(gbConnection);
			Controls.Add(scenarios);

			cbDbType.Items.AddRange(ClusterClient.Instance.GetAvailableDatabaseTypes());
			cbDbType.SelectedIndexChanged += cbDbType_SelectedIndexChanged;
			// Each opening queries a new connection built from the current box values.
			cbTable.DropDown += (s, e) => FillItems(cbTable, db => db.GetTables());
			foreach (ComboBox cb in new ComboBox[] { cbIdField, cbTemplateField, cbHashField })
			{
				// A per-iteration copy, so each handler fills its own box however the foreach
				// variable is captured.
				ComboBox combo = cb;
				// The columns listed are those of whatever table name is in cbTable when the list
				// opens.
				combo.DropDown += (s, e) => FillItems(combo, db => db.GetColumns(cbTable.Text));
			}
			LoadSettings();
			// Set explicitly because CheckedChanged only fires if LoadSettings actually changed
			// rbRemote. A saved false raises no event.
			remotePanel.Enabled = rbRemote.Checked;
		}

		private static Button NewButton(string text, EventHandler click)
		{
			Button button = new Button { Text = text, AutoSize = true };
			button.Click += click;
			return button;
		}

		private static void AddButton(Control parent, string text, EventHandler click)
		{
			parent.Controls.Add(NewButton(text, click));
		}

		/// <summary>
		/// Each call adds one label and one control, which the two-column panel lays out as one
		/// row.
		/// </summary>
		private void AddRow(string label, Control control)
		{
			control.Dock = DockStyle.Fill;
			if (control is Button) control.Dock = DockStyle.Left;
			remotePanel.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
			remotePanel.Controls.Add(control);
		}

		private void LoadSettings()
		{
			ConnectionSettings settings = ConnectionSettings.Default;
			// Each setting has its own try, so one that throws leaves its control unchanged and
			// the rest still load.
			try { rbRemote.Checked = settings.UseRemoteMatcher; } catch { }
			try { tbServerAddress.Text = settings.MatcherServerAddress; } catch { }
			try { nudClientPort.Value = settings.MatcherClientPort; } catch { }
			try { nudAdminPort.Value = settings.MatcherAdminPort; } catch { }
			try { cbDbType.SelectedItem = settings.DBConnectionType; } catch { }
			try { tbDbServer.Text = settings.DBServer; } catch { }
			try { tbDbName.Text = settings.DBName; } catch { }
			try { tbDbUser.Text = settings.DBUserId; } catch { }
			try { tbDbPassword.Text = settings.DBPassword; } catch { }
			try { cbTable.Text = settings.DBTable; } catch { }
			try { cbIdField.Text = settings.DBIDField; } catch { }
			try { cbTemplateField.Text = settings.DBTemplateField; } catch { }
			try { cbHashField.Text = settings.DBHashField; } catch { }
		}

		/// <summary>
		/// An unselected type is stored as an empty string, since cbDbType.Text is then "".
		/// </summary>
		private void SaveSettings()
		{
			ConnectionSettings settings = ConnectionSettings.Default;
			settings.UseRemoteMatcher = rbRemote.Checked;
			settings.MatcherServerAddress = tbServerAddress.Text;
			settings.MatcherClientPort = (int)nudClientPort.Value;
			settings.MatcherAdminPort = (int)nudAdminPort.Value;
			settings.DBConnectionType = cbDbType.Text;
			settings.DBServer = tbDbServer.Text;
			settings.DBName = tbDbName.Text;
			settings.DBUserId = tbDbUser.Text;
			settings.DBPassword = tbDbPassword.Text;
			settings.DBTable = cbTable.Text;
			settings.DBIDField = cbIdField.Text;
			settings.DBTemplateField = cbTemplateField.Text;
			settings.DBHashField = cbHashField.Text;
			settings.Save();
		}

		private MatchingServerConnection GetServerConnection()
		{
			// The ports come from decimal values already limited to 0–65535, so the int casts
			// cannot overflow.
			return new MatchingServerConnection(tbServerAddress.Text, (int)nudClientPort.Value, (int)nudAdminPort.Value);
		}

		/// <summary>A new connection of the chosen type with the values of the window, or null when no type is chosen.</summary>
		private DatabaseConnection GetDatabaseConnection()
		{
			// Any connection that comes back as an accelerator connection also gets the matching
			// server connection, built from the same boxes.
			DatabaseConnection db = ClusterClient.Instance.StartDatabaseConnection(cbDbType.Text);
			if (db == null) return null;
			db.ServerAddress = tbDbServer.Text;
			db.DatabaseName = tbDbName.Text;
			db.UserId = tbDbUser.Text;
			db.Password = tbDbPassword.Text;
			db.Table = cbTable.Text;
			db.IdColumnName = cbIdField.Text;
			db.TemplateColumnName = cbTemplateField.Text;
			db.HashColumnName = cbHashField.Text;
			AcceleratorDatabaseConnection accelerator = db as AcceleratorDatabaseConnection;
			if (accelerator != null) accelerator.ServerConnection = GetServerConnection();
			return db;
		}

		private void cbDbType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Triggered both by the user and by LoadSettings restoring the saved type. Boxes that
			// already hold text keep it.
			DatabaseConnection db = ClusterClient.Instance.GetDefaultDatabaseConnection(cbDbType.Text);
			if (db == null) return;
			// The connection's own defaults go into the boxes still empty.
			if (tbDbServer.Text == "") tbDbServer.Text = db.GetConfigValue("Host");
			if (tbDbName.Text == "") tbDbName.Text = db.GetConfigValue("Database");
			if (tbDbUser.Text == "") tbDbUser.Text = db.GetConfigValue("User");
			if (tbDbPassword.Text == "") tbDbPassword.Text = db.GetConfigValue("Password");
		}

		private void FillItems(ComboBox combo, Func<DatabaseConnection, string[]> getItems)
		{
			// Without a chosen type, the box is left exactly as it was.
			DatabaseConnection db = GetDatabaseConnection();
			if (db == null) return;
			string text = combo.Text;
			combo.Items.Clear();
			try
			{
				// A connection that cannot list answers null: the box stays empty.
				string[] items = getItems(db);
				if (items != null) combo.Items.AddRange(items);
			}
			catch (Exception ex)
			{
				// A listing failure is shown, and the list stays cleared.
				Utilities.ShowError(ex);
			}
			combo.Text = text;
		}

		private void btnCheckServer_Click(object sender, EventArgs e)
		{
			// The result is only reported to the user; nothing is stored.
			bool connected = ClusterClient.Instance.CheckServerConnection(GetServerConnection());
			Utilities.ShowInformation(connected ? "Connected to the matching server." : "Could not connect to the matching server.");
		}

		private void btnCheckDatabase_Click(object sender, EventArgs e)
		{
			DatabaseConnection db = GetDatabaseConnection();
			string reason = "";
			bool connected;
			try
			{
				// When no type is chosen, this counts as a failure with no reason shown.
				connected = db != null && db.CheckConnection();
			}
			catch (Exception ex)
			{
				// e.g. a provider whose client library is missing here (Oracle)
				connected = false;
				reason = "\r\nReason: " + ex.Message;
			}
			// The reason is appended only to the failure message, because + binds tighter than ?:.
			Utilities.ShowInformation(connected ? "Connected to the database." : "Could not connect to the database." + reason);
		}

		/// <summary>Sets WizardData for the scenario and connection before any page is made.</summary>
		internal void PrepareWizardData(WizardScenario scenario)
		{
			// Per-run flags are reset here, so nothing from an earlier run carries over.
			WizardData.Scenario = scenario;
			WizardData.UseLocalDb = rbLocal.Checked;
			WizardData.CancelButtonWizardPage = "";
			WizardData.ErrorMessage = "";
			WizardData.CheckForDuplicatesBeforeEnrollment = false;
			WizardData.AcceleratorMode = false;
			if (rbLocal.Checked)
			{
				// Opened from Database.DefaultFileName once per window and kept in _database.
				if (_database == null) _database = new Database(Database.DefaultFileName);
				WizardData.LocalDatabase = _database;
			}
			else
			{
				// The ClusterClient singleton now holds this run's connections. db may be null if
				// no type is chosen.
				ClusterClient.Instance.SetServerConnection(GetServerConnection());
				DatabaseConnection db = GetDatabaseConnection();
				ClusterClient.Instance.SetDatabaseConnection(db);
				WizardData.AcceleratorMode = db is AcceleratorDatabaseConnection;
			}
		}

		internal static WizardPage[] CreatePages(WizardScenario scenario)
		{
			// Enroll and Verify get three pages, Identify gets four, with the progress page third.
			// ResultPage is always last.
			List<WizardPage> pages = new List<WizardPage> { new SelectModalityPage(), new SummaryPage() };
			if (scenario == WizardScenario.Identify) pages.Add(new MatchingProgressPage());
			pages.Add(new ResultPage());
			return pages.ToArray();
		}

		private void StartWizard(WizardScenario scenario)
		{
			// Saving comes first, so the values this run uses are also the ones persisted.
			SaveSettings();
			PrepareWizardData(scenario);
			using (WizardForm wizard = new WizardForm(CreatePages(scenario)))
			{
				wizard.Start();
			}
			// Runs after the wizard is disposed, so the next scenario starts from empty
			// WizardData.
			WizardData.ClearNewTemplates();
			WizardData.ClearData();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// Also saves on close, so edits are kept even if no scenario was run.
			SaveSettings();
			base.OnFormClosed(e);
		}
	}
}
