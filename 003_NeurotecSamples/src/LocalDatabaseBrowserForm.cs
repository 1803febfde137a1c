/*
 * Shows a modal list of the ids in a database and lets the user pick one. ShowItems fills the
 * list, and GetSelectedDBID returns the chosen id once the dialog has closed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Neurotec.Samples
{
	/// <summary>Lists the ids of the local store; OK returns the selected one.</summary>
	public class LocalDatabaseBrowserForm : Form
	{
		private readonly ListBox lbIds = new ListBox();

		public LocalDatabaseBrowserForm()
		{
			Text = "Local database";
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(260, 300);
			lbIds.Location = new Point(6, 6);
			lbIds.Size = new Size(248, 254);
			lbIds.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			// Double-clicking closes the dialog with OK only when a row is selected.
			lbIds.DoubleClick += (sender, e) => { if (lbIds.SelectedItem != null) DialogResult = DialogResult.OK; };
			Button btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(98, 268), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
			Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(179, 268), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
			Controls.AddRange(new Control[] { lbIds, btnOk, btnCancel });
			AcceptButton = btnOk;
			CancelButton = btnCancel;
		}

		public void ShowItems(Database database)
		{
			lbIds.Items.Clear();
			// A null database leaves the list empty.
			if (database == null) return;
			foreach (Record record in database.Records)
			{
				lbIds.Items.Add(record.Id);
			}
			// The first id is preselected, so OK returns it when the user picks nothing else.
			if (lbIds.Items.Count > 0) lbIds.SelectedIndex = 0;
		}

		public string GetSelectedDBID()
		{
			// Ids are listed as strings; with nothing selected, an empty string is returned.
			return (string)lbIds.SelectedItem ?? string.Empty;
		}
	}
}
