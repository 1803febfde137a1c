/*
 * Each test starts its own MatchingServerProcess and drives ClusterClient against it, mostly
 * through MainForm and the wizard pages, with UseAccelerator wiring the client directly where no
 * page is involved. Connect copies the server's ports into MainForm's controls and calls
 * PrepareWizardData(scenario). Enroll, Identify and RunToResult then put a template into
 * WizardData and walk the pages up to ResultPage, returning the text it shows.
 * ClusterClient.Instance, WizardData and Settings.Default are static and shared, so each test's
 * Dispose resets them, and the assembly-wide CollectionBehavior that disables parallel tests keeps
 * two tests from using them at once.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;
using Neurotec.Biometrics;
using Neurotec.Cluster;
using Neurotec.Samples;
using Neurotec.Samples.Matching;
using Neurotec.Tests.Pages;
using Xunit;

namespace Neurotec.Tests.Cluster
{
	// The jobs of the remote matching server against the stand-in server: the connection as the main window sets it,
	// then the wizard's matching progress and result pages, or ClusterClient itself where no page calls it.
	public class ClusterClientTests : IDisposable
	{
		/// <summary>
		/// One singleton serves every test, so the connections set on it by one test stay in place
		/// until Dispose clears them.
		/// </summary>
		private static readonly ClusterClient Client = ClusterClient.Instance;

		/// <summary>
		/// xUnit creates a new instance for each test and disposes it afterwards. Reload drops
		/// unsaved Settings changes, such as the threshold, query and limit set in
		/// IdentificationListsMatchesAndHonoursRemoteSettings, and nulling both connections means
		/// the next test only reaches its own server.
		/// </summary>
		public void Dispose()
		{
			Settings.Default.Reload();
			WizardData.ClearData();
			WizardData.ClusterTask = null;
			Client.SetServerConnection(null);
			Client.SetDatabaseConnection(null);
		}

		// The main window set to the remote server 127.0.0.1 with the server's ports and a database connection.
		private static void Connect(WizardScenario scenario, MatchingServerProcess server, string dbType, string dbFile = null)
		{
			// The form is disposed as soon as PrepareWizardData returns, so the test relies only
			// on what that call leaves behind in the shared state, not on the form itself.
			using (MainForm main = new MainForm())
			{
				PageRun.Field<RadioButton>(main, "rbRemote").Checked = true;
				PageRun.Field<TextBox>(main, "tbServerAddress").Text = "127.0.0.1";
				PageRun.Field<NumericUpDown>(main, "nudClientPort").Value = server.ClientPort;
				PageRun.Field<NumericUpDown>(main, "nudAdminPort").Value = server.AdminPort;
				PageRun.Field<ComboBox>(main, "cbDbType").SelectedItem = dbType;
				// A null dbFile, as for Accelerator, which uses no file, gives an empty name.
				PageRun.Field<TextBox>(main, "tbDbName").Text = dbFile ?? "";
				PageRun.Field<ComboBox>(main, "cbTable").Text = "usertbl";
				PageRun.Field<ComboBox>(main, "cbIdField").Text = "dbid";
				PageRun.Field<ComboBox>(main, "cbTemplateField").Text = "template";
				PageRun.Field<ComboBox>(main, "cbHashField").Text = "hash_name";
				main.PrepareWizardData(scenario);
			}
		}

		// Runs the pages from the first to the result page and returns what the result page shows; where it asks for
		// the values of the database's other columns, leaves them empty (the SQLite table numbers its own id).
		private static string RunToResult(params WizardPage[] pages)
		{
			ResultPage result = new ResultPage();
			// The result page always goes last. With no pages given, as in Enroll and the
			// verification test, it is the only page that runs.
			WizardPage[] all = new WizardPage[pages.Length + 1];
			pages.CopyTo(all, 0);
			all[pages.Length] = result;
			TextBox resultBox = PageRun.Field<TextBox>(result, "tbResult");
			// This stays null if the callback never reaches the line that reads the box.
			string text = null;
			PageRun.Run((run, wizard) =>
			{
				// An empty box means the page has not written its outcome yet, so visibility alone
				// is not enough to read it.
				PageRun.WaitFor(() => result.Visible && resultBox.Text != "");
				if (PageRun.Field<Button>(result, "btnEnroll").Visible)
				{
					PageRun.Click(result, "btnEnroll");
				}
				text = resultBox.Text;
			}, all);
			return text;
		}

		/// <summary>
		/// Enrollment happens on the result page alone. Equal seeds give the same template bytes,
		/// so a later Identify(seed) can match this entry.
		/// </summary>
		private static string Enroll(string id, int seed)
		{
			WizardData.Template = new NTemplate(TestTemplates.Get(seed));
			WizardData.TemplateId = id;
			return RunToResult();
		}

		private static string Identify(int seed)
		{
			WizardData.Template = new NTemplate(TestTemplates.Get(seed));
			// Identification needs MatchingProgressPage to run the task before ResultPage shows
			// its matches.
			return RunToResult(new MatchingProgressPage());
		}

		/// <summary>
		/// This wires the client the way Connect would, but without MainForm. The Accelerator
		/// database connection is given the same server connection and then installed as the
		/// client's database.
		/// </summary>
		private static void UseAccelerator(MatchingServerProcess server)
		{
			Client.SetServerConnection(server.Connection);
			AcceleratorDatabaseConnection db = (AcceleratorDatabaseConnection)Client.StartDatabaseConnection("Accelerator");
			db.ServerConnection = server.Connection;
			Client.SetDatabaseConnection(db);
		}

		/// <summary>
		/// The second enrollment uses a different template (seed 1) under the same id. It is
		/// refused by id alone, and the template count stays at 1.
		/// </summary>
		[Fact]
		public void AcceleratorEnrollmentInsertsOnServerAndReportsDuplicate()
		{
			using (MatchingServerProcess server = new MatchingServerProcess())
			{
				Connect(WizardScenario.Enroll, server, "Accelerator");
				Assert.Equal("Template enrolled successfully with id 'alice'.", Enroll("alice", 0));
				Assert.Equal(1, Client.GetServerInfo().templateCount);
				Assert.Contains("A template with id 'alice' is already in the database.", Enroll("alice", 1));
				Assert.Equal(1, Client.GetServerInfo().templateCount);
			}
		}

		[Fact]
		public void SqliteEnrollmentWritesRowAndServerLoadsIt()
		{
			// The temporary file becomes the server's SQLite database. The finally block deletes
			// it only after the using block has disposed the server.
			string file = Path.GetTempFileName();
			try
			{
				using (MatchingServerProcess server = new MatchingServerProcess(file))
				{
					Connect(WizardScenario.Enroll, server, "SQLite - NClusterServer", file);
					Assert.Equal("Template enrolled successfully with id 'bob'.", Enroll("bob", 1));
					// The row is read straight from the file with System.Data.SQLite, so the check
					// does not depend on the client, and the stored bytes must equal the enrolled
					// template exactly.
					using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + file))
					using (SQLiteCommand cmd = new SQLiteCommand("SELECT template FROM usertbl WHERE dbid = 'bob'", connection))
					{
						connection.Open();
						Assert.Equal(TestTemplates.Get(1), (byte[])cmd.ExecuteScalar());
					}
					Assert.Equal(1, Client.GetServerInfo().templateCount);

					// The test reconnects for identification against the same file, and seed 1
					// again yields the template stored as bob.
					Connect(WizardScenario.Identify, server, "SQLite - NClusterServer", file);
					Assert.Contains("Matched with id=bob", Identify(1));
				}
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void IdentificationListsMatchesAndHonoursRemoteSettings()
		{
			using (MatchingServerProcess server = new MatchingServerProcess())
			{
				Connect(WizardScenario.Identify, server, "Accelerator");
				// Three ids share the seed-0 template and one holds the seed-1 template, so an
				// Identify(0) should match exactly a, a2 and a3.
				Client.DatabaseInsert(new[] { "a", "a2", "a3", "b" }, new[] { TestTemplates.Get(0), TestTemplates.Get(0), TestTemplates.Get(0), TestTemplates.Get(1) });
				Settings settings = Settings.Default;
				settings.MatchingThreshold = 48;

				// a search the server refuses, then one it runs: the second one's results are shown
				string query = settings.Query;
				settings.Query = "SELECT no_such_column FROM node_tbl";
				Assert.Contains("Cluster refused task.", Identify(0));
				// The original query is restored so that the next search runs on the server.
				settings.Query = query;
				string text = Identify(0);
				Assert.Contains("State: Finished", text);
				// The NewLine after each id keeps "id=a" from also matching the lines for a2 or
				// a3.
				foreach (string id in new[] { "a", "a2", "a3" }) Assert.Contains("Matched with id=" + id + Environment.NewLine, text);
				Assert.DoesNotContain("id=b", text);
				Assert.Contains("Score=", text);
				Assert.DoesNotContain("Fingerprint match details", text);

				settings.TaskMode = ClusterTaskMode.Details;
				settings.UseResultsLimit = true;
				settings.ResultsLimit = 1;
				// With Details mode, a limit of 1 and a query that leaves out a, only one of a2
				// and a3 can come back.
				settings.Query = "SELECT node_id, dbid FROM node_tbl WHERE dbid <> 'a'";
				text = Identify(0);
				Assert.Single(WizardData.ClusterTask.results);
				// The trailing NewLine tells a apart from a2 and a3, one of which is the expected
				// result.
				Assert.DoesNotContain("id=a" + Environment.NewLine, text);
				Assert.Contains("fingerprint index 0: matched with index 0", text);

				// Raising the threshold to one above the best similarity just returned makes that
				// same search find nothing.
				settings.MatchingThreshold = WizardData.ClusterTask.results[0].similarity + 1;
				Assert.Contains("No matches found", Identify(0));
			}
		}

		[Fact]
		public void RemoteVerificationIsNotSupported()
		{
			using (MatchingServerProcess server = new MatchingServerProcess())
			{
				Connect(WizardScenario.Verify, server, "Accelerator");
				WizardData.Template = new NTemplate(TestTemplates.Get(0));
				WizardData.TemplateId = "a";
				// RunToResult with no pages gives the result page alone.
				Assert.Equal("Remote matcher doesn't support verification (1:1).", RunToResult());
			}
		}

		[Fact]
		public void ConnectionCheckFollowsServer()
		{
			// The server is created outside the using block so that its Connection can still be
			// checked after it has been killed.
			MatchingServerProcess server = new MatchingServerProcess();
			MatchingServerConnection connection = server.Connection;
			using (server)
			{
				Assert.True(Client.CheckServerConnection(connection));
				Connect(WizardScenario.Identify, server, "Accelerator");
			}
			// After Dispose has killed the process, the same connection fails the check, and the
			// wizard reports the lost server in its result text.
			Assert.False(Client.CheckServerConnection(connection));
			Assert.Contains("Could not connect to server. Please check if server is running", Identify(0));
		}

		[Fact]
		public void AdminCallsReachServer()
		{
			using (MatchingServerProcess server = new MatchingServerProcess())
			{
				UseAccelerator(server);
				Client.DatabaseInsert(new[] { "a", "b" }, new[] { TestTemplates.Get(0), TestTemplates.Get(1) });
				Assert.Equal(new[] { 1 }, Client.GetRunningNodeList());
				Assert.Equal(1, Client.GetNodesInfo()[0].id);

				// The task is started directly, bypassing the wizard. It is listed in the task
				// summaries while it runs, and in GetResultsInfo once progress reaches 100.
				ClusterClient.MatchingTask task = Client.StartMatchingTask(TestTemplates.Get(0), TestTemplates.Query, ClusterTaskMode.Normal, new MatchingParameters(), 0);
				Assert.Contains(task.taskId, Array.ConvertAll(Client.GetShortTasksInfo(), t => t.taskId));
				PageRun.WaitFor(() => Array.Find(Client.GetTasksInfo(), t => t.taskId == task.taskId).progress == 100);
				Assert.Contains(task.taskId, Client.GetResultsInfo());
				// Collecting the result removes the task from GetResultsInfo.
				Client.WaitMatchingTaskResult(task);
				Assert.DoesNotContain(task.taskId, Client.GetResultsInfo());

				Client.DeleteTemplate(new[] { "b" });
				Assert.Equal(1, Client.GetServerInfo().templateCount);
				Client.FlushDatabase();
				Assert.Equal(0, Client.GetServerInfo().templateCount);
				Client.UpdateDatabase();
				Client.UpdateSelectedIds(new[] { "a" });

				// Each stop or kill is followed by StartServer so that the next call has a running
				// node to act on. Node 7 does not exist, and StopNode throws for it.
				Client.StopNode(1);
				Assert.Empty(Client.GetRunningNodeList());
				Client.StartServer();
				Client.KillNode(1);
				Assert.False(Client.GetServerInfo().running);
				Client.StartServer();
				Client.StopServer();
				Assert.Empty(Client.GetRunningNodeList());
				Client.StartServer();
				Client.KillServer();
				Assert.Empty(Client.GetRunningNodeList());
				Assert.Throws<Exception>(() => Client.StopNode(7));
			}
		}

		[Fact]
		public void ServerErrorsReachCaller()
		{
			using (MatchingServerProcess server = new MatchingServerProcess())
			{
				UseAccelerator(server);
				Client.DatabaseInsert(new[] { "a" }, new[] { TestTemplates.Get(0) });

				// Partial insert: the duplicate and the unreadable template are named with the server's reasons.
				Exception ex = Assert.Throws<SampleException>(() => Client.DatabaseInsert(new[] { "a", "c", "d" }, new[] { TestTemplates.Get(0), TestTemplates.Get(1), new byte[] { 1, 2, 3 } }));
				Assert.Contains("a: A template with id 'a' is already", ex.Message);
				Assert.Contains("d: The template with id 'd' could not be read", ex.Message);
				Assert.Equal(2, Client.GetServerInfo().templateCount);

				// Partial delete: the error comes from the reply to the delete request.
				ex = Assert.ThrowsAny<Exception>(() => Client.DeleteTemplate(new[] { "c", "zz" }));
				Assert.Contains("zz: No template with id 'zz'", ex.Message);

				// Failed progress: a template the server cannot read fails the task.
				ClusterClient.MatchingTask task = Client.StartMatchingTask(new byte[] { 1, 2, 3 }, TestTemplates.Query, ClusterTaskMode.Normal, new MatchingParameters(), 0);
				// A failed task gives -1 and sets state and msg on the task object itself.
				Assert.Equal(-1, Client.WaitMatchingTaskResult(task));
				Assert.Equal(ClusterClient.MatchingTask.TaskState.Error, task.state);
				Assert.Equal("Server failed to process task.", task.msg);

				// Refused task: a query the server cannot run, and a stopped server.
				ex = Assert.ThrowsAny<Exception>(() => Client.StartMatchingTask(TestTemplates.Get(0), "SELECT no_such_column FROM node_tbl", ClusterTaskMode.Normal, new MatchingParameters(), 0));
				Assert.Contains("Cluster refused task.", ex.Message);
				// After StopServer, a valid query is refused with the same message as a query that
				// cannot be run.
				Client.StopServer();
				ex = Assert.ThrowsAny<Exception>(() => Client.StartMatchingTask(TestTemplates.Get(0), TestTemplates.Query, ClusterTaskMode.Normal, new MatchingParameters(), 0));
				Assert.Contains("Cluster refused task.", ex.Message);
			}
		}
	}
}
