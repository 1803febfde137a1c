/*
 * A wizard page that, each time it opens, turns WizardData into text. It checks the cases in
 * order: a search result, a failed duplicate check, duplicates found, remote columns still to
 * fill, then immediate enrollment. Only the remote-columns case waits for the Enroll button.
 * Enroll always sets EnrollmentResult, on success or failure, and shows it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Neurotec.Samples
{
	/// <summary>
	/// The last page. For identification and verification it shows WizardData.ResultMessage (or
	/// the error of the search). For enrollment it enrolls the template under its id, in the
	/// local store or through ClusterClient (asking first for the database's other columns), or
	/// reports the duplicates that the check before enrollment found, and shows EnrollmentResult.
	/// </summary>
	public class ResultPage : WizardPage
	{
		private readonly TextBox tbResult = new TextBox();
		private readonly DataGridView dgvFields = new DataGridView();
		private readonly Button btnEnroll = new Button();

		public ResultPage()
		{
			Name = "ResultPage";
			PageName = "Result";
			Title = "Result";
			Size = new Size(710, 484);
			tbResult.Multiline = true;
			tbResult.ReadOnly = true;
			tbResult.ScrollBars = ScrollBars.Both;
			tbResult.Dock = DockStyle.Fill;
			dgvFields.Dock = DockStyle.Top;
			dgvFields.Height = 150;
			dgvFields.AllowUserToAddRows = dgvFields.AllowUserToDeleteRows = false;
			dgvFields.Columns.Add("Field", "Field");
			dgvFields.Columns.Add("Value", "Value");
			dgvFields.Columns[0].ReadOnly = true;
			dgvFields.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			btnEnroll.Text = "Enroll";
			btnEnroll.Dock = DockStyle.Top;
			btnEnroll.Click += (sender, e) => Enroll();
			Controls.Add(tbResult);
			Controls.Add(btnEnroll);
			Controls.Add(dgvFields);
			PageOpened += ResultPage_PageOpened;
		}

		private void ResultPage_PageOpened(WizardPage page, bool prevPageCanceled)
		{
			// Only Cancel stays usable, so this page ends the wizard.
			_wizard.ButtonNextEnabled = false;
			_wizard.ButtonPreviousEnabled = false;
			_wizard.ButtonSettingsEnabled = false;
			_wizard.ButtonCancelEnabled = true;
			// Hidden on every opening and shown again only when remote columns must be filled.
			dgvFields.Visible = btnEnroll.Visible = false;
			tbResult.Text = string.Empty;

			if (WizardData.Scenario != WizardScenario.Enroll)
			{
				// An error message takes priority over the result.
				tbResult.Text = WizardData.ErrorMessage != "" ? WizardData.ErrorMessage : WizardData.ResultMessage;
			}
			else if (WizardData.CheckForDuplicatesBeforeEnrollment && WizardData.ErrorMessage != "")
			{
				// An error from the duplicate check blocks enrollment before any results are
				// examined.
				tbResult.Text = "Template was not enrolled: the check for duplicates failed.\r\n" + WizardData.ErrorMessage;
			}
			else if (WizardData.CheckForDuplicatesBeforeEnrollment && HasDuplicates())
			{
				tbResult.Text = "Template was not enrolled: duplicates were found.\r\n" + WizardData.ResultMessage;
			}
			else if (!WizardData.UseLocalDb && ClusterClient.Instance.CustomDataFields.Count > 0)
			{
				// The rows are rebuilt on each opening, one per column name, each with an empty
				// value.
				dgvFields.Rows.Clear();
				foreach (string field in ClusterClient.Instance.CustomDataFields)
				{
					dgvFields.Rows.Add(field, string.Empty);
				}
				dgvFields.Visible = btnEnroll.Visible = true;
				tbResult.Text = "Enter the values of the other columns and press Enroll.";
			}
			else
			{
				Enroll();
			}
		}

		private static bool HasDuplicates()
		{
			if (WizardData.UseLocalDb)
			{
				// A null result array counts as no duplicates, the same as an empty one.
				return WizardData.LocalMatchingResults != null && WizardData.LocalMatchingResults.Length > 0;
			}
			return WizardData.ClusterTask != null && WizardData.ClusterTask.results != null && WizardData.ClusterTask.results.Length > 0;
		}

		private void Enroll()
		{
			// Commits a cell still being edited, so its typed value is read below.
			dgvFields.EndEdit();
			try
			{
				if (WizardData.UseLocalDb)
				{
					WizardData.LocalDatabase.Add(WizardData.TemplateId, WizardData.Template);
				}
				else
				{
					Dictionary<string, string> fields = new Dictionary<string, string>();
					foreach (DataGridViewRow row in dgvFields.Rows)
					{
						// Convert.ToString turns an untouched null cell into an empty string.
						string value = Convert.ToString(row.Cells[1].Value);
						// An empty field is left to the column's default (an auto-numbered id, NULL).
						if (value != string.Empty) fields[(string)row.Cells[0].Value] = value;
					}
					// A remote enrollment sends the template serialized to a byte array, together
					// with the non-empty fields.
					ClusterClient.Instance.EnrollTemplate(WizardData.TemplateId, WizardData.Template.Save().ToByteArray(), fields);
				}
				WizardData.EnrollmentResult = string.Format("Template enrolled successfully with id '{0}'.", WizardData.TemplateId);
			}
			catch (Exception ex)
			{
				// Any failure becomes the shown result instead of propagating.
				WizardData.EnrollmentResult = ex.Message;
			}
			// Hiding the button stops the same template from being enrolled again from this page.
			dgvFields.Visible = btnEnroll.Visible = false;
			tbResult.Text = WizardData.EnrollmentResult;
		}
	}
}
