using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Neurotec.Samples;
using Neurotec.Samples.Matching;
using Neurotec.Tests.Pages;
using Xunit;

namespace Neurotec.Tests.Faces
{
	using Database = Neurotec.Samples.Database;

	// One scenario of the wizard on the local store, started with a capture page itself (the licence checks stay in
	// force, so the modality page would not offer it).
	internal static class LocalScenario
	{
		// addSamples fills the capture page; then Next leads through the summary (with the id, if any) to the result
		// page, whose text is returned.
		public static string Run(WizardScenario scenario, Database database, string id, WizardPage capturePage, Action addSamples)
		{
			WizardData.Scenario = scenario;
			WizardData.UseLocalDb = true;
			WizardData.LocalDatabase = database;
			WizardData.CancelButtonWizardPage = "";
			WizardData.ErrorMessage = "";
			SummaryPage summary = new SummaryPage();
			ResultPage result = new ResultPage();
			List<WizardPage> pages = new List<WizardPage> { capturePage, summary };
			if (scenario == WizardScenario.Identify)
				pages.Add(new MatchingProgressPage());
			pages.Add(result);
			string text = null;
			try
			{
				PageRun.Run((run, wizard) =>
				{
					addSamples();
					PageRun.Click(wizard, "btnNext");
					if (id != null)
						PageRun.Field<TextBox>(summary, "tbTemplateId").Text = id;
					PageRun.Click(wizard, "btnNext");
					PageRun.WaitFor(() => wizard.GetCurrentPage() == result, 30000);
					Assert.Empty(run.Messages);
					text = PageRun.Field<TextBox>(result, "tbResult").Text;
				}, pages.ToArray());
			}
			finally
			{
				WizardData.ClearNewTemplates();
				WizardData.ClearData();
			}
			return text;
		}

		// Opens the file as the page's Open button does once its file dialog has chosen it (Mono's file dialog is
		// not driven reliably from a test), with the File source chosen.
		public static void Open(WizardPage page, string file)
		{
			PageRun.Field<RadioButton>(page, "rbFile").Checked = true;
			PageRun.Call(page, "AddFromFile", file);
		}
	}
}
