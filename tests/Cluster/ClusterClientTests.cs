using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using Neurotec.Cluster;
using Neurotec.Samples;
using Xunit;

namespace Neurotec.Tests.Cluster
{
	// The jobs of the remote matching server, through ClusterClient against the stand-in server.
	public class ClusterClientTests
	{
		private static readonly ClusterClient Client = ClusterClient.Instance;

		private static void UseAccelerator(MatchingServerProcess server)
		{
			Client.SetServerConnection(server.Connection);
			AcceleratorDatabaseConnection db = (AcceleratorDatabaseConnection)Client.StartDatabaseConnection("Accelerator");
			db.ServerConnection = server.Connection;
			Client.SetDatabaseConnection(db);
		}

		private static ClusterClient.MatchingTask Identify(byte[] template, string query, ClusterTaskMode mode, int threshold, int limit)
		{
			MatchingParameters parameters = new MatchingParameters();
			parameters.AddParameter(0, 100, threshold);
			parameters.AddParameter(0, 200, (uint)0);
			ClusterClient.MatchingTask task = Client.StartMatchingTask(template, query, mode, parameters, limit);
			Client.WaitMatchingTaskResult(task);
			return task;
		}

		private static string[] Ids(ClusterClient.MatchingTask task)
		{
			Assert.Equal(ClusterClient.MatchingTask.TaskState.Finished, task.state);
			return Array.ConvertAll(task.results, r => r.id);
		}

		[Fact]
		public void AcceleratorEnrollmentInsertsOnServerAndReportsDuplicate()
		{
			using (MatchingServerProcess server = new MatchingServerProcess())
			{
				UseAccelerator(server);
				Client.EnrollTemplate("alice", TestTemplates.Get(0), new Dictionary<string, string>());
				Assert.Equal(1, Client.GetServerInfo().templateCount);
				Assert.Equal(new[] { "alice" }, Ids(Identify(TestTemplates.Get(0), TestTemplates.Query, ClusterTaskMode.Normal, 48, 0)));

				Exception ex = Assert.ThrowsAny<Exception>(() => Client.EnrollTemplate("alice", TestTemplates.Get(1), null));
				Assert.Contains("'alice' is already in the database", ex.Message);
			}
		}

		[Fact]
		public void SqliteEnrollmentWritesRowAndServerLoadsIt()
		{
			string file = Path.GetTempFileName();
			try
			{
				using (MatchingServerProcess server = new MatchingServerProcess(file))
				{
					Client.SetServerConnection(server.Connection);
					DatabaseConnection db = Client.StartDatabaseConnection("SQLite - NClusterServer");
					db.DatabaseName = file;
					db.Table = "usertbl";
					db.IdColumnName = "dbid";
					db.TemplateColumnName = "template";
					db.HashColumnName = "hash_name";
					Client.SetDatabaseConnection(db);

					Client.EnrollTemplate("bob", TestTemplates.Get(1), new Dictionary<string, string>());
					using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + file))
					using (SQLiteCommand cmd = new SQLiteCommand("SELECT template FROM usertbl WHERE dbid = 'bob'", connection))
					{
						connection.Open();
						Assert.Equal(TestTemplates.Get(1), (byte[])cmd.ExecuteScalar());
					}
					Assert.Equal(new[] { "bob" }, Ids(Identify(TestTemplates.Get(1), TestTemplates.Query, ClusterTaskMode.Normal, 48, 0)));
				}
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void IdentificationFollowsProgressAndHonoursRemoteSettings()
		{
			using (MatchingServerProcess server = new MatchingServerProcess())
			{
				UseAccelerator(server);
				Client.DatabaseInsert(new[] { "a", "a-again", "b" }, new[] { TestTemplates.Get(0), TestTemplates.Get(0), TestTemplates.Get(1) });
				byte[] probe = TestTemplates.Get(0);

				ClusterClient.MatchingTask task = Identify(probe, TestTemplates.Query, ClusterTaskMode.Normal, 48, 0);
				Assert.Equal(new[] { "a", "a-again" }, Ids(task));
				Assert.True(task.results[0].similarity >= 48);
				Assert.Empty(task.results[0].md);

				task = Identify(probe, TestTemplates.Query, ClusterTaskMode.Details, 48, 1);
				Assert.Single(Ids(task));
				Assert.NotEmpty(task.results[0].md);

				Assert.Equal(new[] { "a" }, Ids(Identify(probe, TestTemplates.Query, ClusterTaskMode.First, 48, 0)));
				Assert.Equal(new[] { "a-again" }, Ids(Identify(probe, TestTemplates.Query + " WHERE dbid <> 'a'", ClusterTaskMode.Normal, 48, 0)));
				Assert.Empty(Ids(Identify(probe, TestTemplates.Query, ClusterTaskMode.Normal, task.results[0].similarity + 1, 0)));
			}
		}

		[Fact]
		public void ConnectionCheckFollowsServer()
		{
			MatchingServerConnection connection;
			using (MatchingServerProcess server = new MatchingServerProcess())
			{
				connection = server.Connection;
				Assert.True(Client.CheckServerConnection(connection));
			}
			Assert.False(Client.CheckServerConnection(connection));
			Client.SetServerConnection(connection);
			Exception ex = Assert.ThrowsAny<Exception>(() => Client.StartMatchingTask(TestTemplates.Get(0), TestTemplates.Query, ClusterTaskMode.Normal, new MatchingParameters(), 0));
			Assert.Contains("Could not connect to server", ex.Message);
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

				ClusterClient.MatchingTask task = Client.StartMatchingTask(TestTemplates.Get(0), TestTemplates.Query, ClusterTaskMode.Normal, new MatchingParameters(), 0);
				Assert.Contains(task.taskId, Array.ConvertAll(Client.GetShortTasksInfo(), t => t.taskId));
				Assert.Contains(task.taskId, Array.ConvertAll(Client.GetTasksInfo(), t => t.taskId));
				while (Array.Find(Client.GetTasksInfo(), t => t.taskId == task.taskId).progress != 100) { }
				Assert.Contains(task.taskId, Client.GetResultsInfo());
				Client.WaitMatchingTaskResult(task);
				Assert.DoesNotContain(task.taskId, Client.GetResultsInfo());

				Client.DeleteTemplate(new[] { "b" });
				Assert.Equal(1, Client.GetServerInfo().templateCount);
				Client.FlushDatabase();
				Assert.Equal(0, Client.GetServerInfo().templateCount);
				Client.UpdateDatabase();
				Client.UpdateSelectedIds(new[] { "a" });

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
				Assert.Equal(-1, Client.WaitMatchingTaskResult(task));
				Assert.Equal(ClusterClient.MatchingTask.TaskState.Error, task.state);
				Assert.Equal("Server failed to process task.", task.msg);

				// Refused task: a query the server cannot run, and a stopped server.
				ex = Assert.ThrowsAny<Exception>(() => Client.StartMatchingTask(TestTemplates.Get(0), "SELECT no_such_column FROM node_tbl", ClusterTaskMode.Normal, new MatchingParameters(), 0));
				Assert.Contains("Cluster refused task.", ex.Message);
				Client.StopServer();
				ex = Assert.ThrowsAny<Exception>(() => Client.StartMatchingTask(TestTemplates.Get(0), TestTemplates.Query, ClusterTaskMode.Normal, new MatchingParameters(), 0));
				Assert.Contains("Cluster refused task.", ex.Message);
			}
		}
	}
}
