/*
 * Runs the MySQL, PostgreSQL, ODBC and SQLite subclasses of DatabaseConnection against a "usertbl"
 * table and checks connection checks, table and column listing, enrolling and deleting, and how
 * errors are wrapped. Create builds a configured connection for a provider name; for SQLite it
 * also makes a fresh database file in this instance's temporary folder and creates the table in
 * it. Open, Execute and Rows read and write the same databases directly through the ADO.NET
 * providers, so each test can check what the code under test really stored. Every test gets its
 * own folder, and Dispose clears the SQLite pools before deleting it.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using Neurotec.Samples;
using Neurotec.Tests.Pages;
using Npgsql;
using Xunit;

namespace Neurotec.Tests.Database
{
	// Against the servers and the "neurotec_test" database, user and ODBC data source that .ci/run sets up.
	public class DatabaseConnectionTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own folder and its own
		/// SQLite file.
		/// </summary>
		private readonly string _dir = Path.Combine(Path.GetTempPath(), "stdsql-" + Guid.NewGuid().ToString("N"));

		public DatabaseConnectionTests()
		{
			Directory.CreateDirectory(_dir);
		}

		public void Dispose()
		{
			// Pooled SQLite connections can keep database.db open, so the pools are cleared before
			// the folder is deleted.
			SQLiteConnection.ClearAllPools();
			Directory.Delete(_dir, true);
		}

		/// <summary>
		/// Any provider name other than the three listed gets the SQLite subclass; the password
		/// defaults to the one the servers accept, and another value makes a connection that must
		/// fail.
		/// </summary>
		private DatabaseConnection Create(string provider, string password = "neurotec_test")
		{
			DatabaseConnection connection;
			switch (provider)
			{
				case "MySql": connection = new MySqlDatabaseConnection(); break;
				case "Postgres": connection = new PostgresDatabaseConnection(); break;
				case "Odbc": connection = new OdbcDatabaseConnection(); break;
				default: connection = new SQLiteDatabaseConnection(); break;
			}
			// For ODBC the server address field carries the data source name rather than a host.
			connection.ServerAddress = provider == "Odbc" ? "neurotec_test" : "127.0.0.1";
			connection.DatabaseName = provider == "SQLite" ? Path.Combine(_dir, "database.db") : "neurotec_test";
			connection.UserId = "neurotec_test";
			connection.Password = password;
			connection.Table = "usertbl";
			connection.IdColumnName = "dbid";
			connection.TemplateColumnName = "template";
			connection.HashColumnName = "hash_name";
			if (provider == "SQLite")
			{
				// the table the code creates, plus one custom column
				SQLiteConnection.CreateFile(connection.DatabaseName);
				// Execute opens database.db at the same path through Open, so the table lands in
				// the file that CreateFile just made.
				Execute(provider, "CREATE TABLE usertbl (template BLOB NOT NULL, dbid BLOB NOT NULL, hash_name INTEGER NOT NULL, id INTEGER PRIMARY KEY NOT NULL, name TEXT)");
			}
			return connection;
		}

		/// <summary>
		/// Any provider other than MySql and SQLite is read through Npgsql, which is how ODBC rows
		/// get checked. The connection strings always use the good password, whatever the
		/// connection under test was given.
		/// </summary>
		private DbConnection Open(string provider)
		{
			DbConnection connection;
			if (provider == "MySql") connection = new MySqlConnection("server=127.0.0.1; user id=neurotec_test; password=neurotec_test; database=neurotec_test");
			else if (provider == "SQLite") connection = new SQLiteConnection("Data Source=" + Path.Combine(_dir, "database.db"));
			else connection = new NpgsqlConnection("host=127.0.0.1; username=neurotec_test; password=neurotec_test; database=neurotec_test");
			connection.Open();
			return connection;
		}

		private void Execute(string provider, string sql)
		{
			using (DbConnection connection = Open(provider))
			using (DbCommand command = connection.CreateCommand())
			{
				command.CommandText = sql;
				command.ExecuteNonQuery();
			}
		}

		// rows of usertbl with this id: (template, name)
		private List<object[]> Rows(string provider, string id)
		{
			// Each row is (template, name), read by position in the order the SELECT lists them.
			List<object[]> rows = new List<object[]>();
			using (DbConnection connection = Open(provider))
			using (DbCommand command = connection.CreateCommand())
			{
				command.CommandText = "SELECT template, name FROM usertbl WHERE dbid = @dbid";
				DbParameter parameter = command.CreateParameter();
				parameter.ParameterName = "@dbid";
				parameter.Value = id;
				command.Parameters.Add(parameter);
				using (DbDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						rows.Add(new object[] { reader[0], reader[1] });
					}
				}
			}
			return rows;
		}

		[Theory]
		[InlineData("SQLite")]
		[InlineData("MySql")]
		[InlineData("Postgres")]
		[InlineData("Odbc")]
		public void CheckConnectionAnswersTrueUpAndFalseWithBadCredentials(string provider)
		{
			Assert.True(Create(provider).CheckConnection());
			DatabaseConnection bad = Create(provider, "wrong");
			if (provider == "SQLite")
			{
				// Here the failure comes from a path to a file that does not exist, not from the
				// password.
				bad.DatabaseName = Path.Combine(_dir, "missing.db");
			}
			Assert.False(bad.CheckConnection());
			// CheckConnection must report the missing file without creating it as a side effect.
			Assert.False(File.Exists(Path.Combine(_dir, "missing.db")));
		}

		[Theory]
		[InlineData("MySql")]
		[InlineData("Postgres")]
		public void ListsTablesAndColumnsOfTheChosenTable(string provider)
		{
			DatabaseConnection connection = Create(provider);
			// With no table chosen, listing tables and columns must still work.
			connection.Table = null;
			Assert.Contains("usertbl", connection.GetTables());
			string[] columns = connection.GetColumns("usertbl");
			// Sorted so the check does not depend on the order the server returns columns in.
			Array.Sort(columns);
			Assert.Equal(new[] { "dbid", "hash_name", "name", "template" }, columns);

			// the columns beside id, template and hash are the custom data fields
			connection.Table = "usertbl";
			// ClusterClient is a shared singleton, so the connection is set only for this check
			// and set back to null afterwards.
			ClusterClient.Instance.SetDatabaseConnection(connection);
			Assert.Equal(new[] { "name" }, ClusterClient.Instance.CustomDataFields);
			ClusterClient.Instance.SetDatabaseConnection(null);
		}

		// The main window's table and column lists with a wrong password: the boxes stay empty and no error shows.
		[Fact]
		public void MainWindowListsStayEmptyWithWrongPassword()
		{
			ComboBox table = null, idField = null;
			string[] messages = null;
			WizardData.CancelButtonWizardPage = "";
			PageRun.Run((r, wizard) =>
			{
				using (MainForm main = new MainForm())
				{
					PageRun.Field<RadioButton>(main, "rbRemote").Checked = true;
					PageRun.Field<ComboBox>(main, "cbDbType").SelectedItem = "MySql";
					PageRun.Field<TextBox>(main, "tbDbServer").Text = "127.0.0.1";
					PageRun.Field<TextBox>(main, "tbDbName").Text = "neurotec_test";
					PageRun.Field<TextBox>(main, "tbDbUser").Text = "neurotec_test";
					PageRun.Field<TextBox>(main, "tbDbPassword").Text = "wrong";
					table = PageRun.Field<ComboBox>(main, "cbTable");
					idField = PageRun.Field<ComboBox>(main, "cbIdField");
					table.Text = "usertbl";
					// Opening each drop-down is what makes the window query the database to fill
					// the list.
					PageRun.Call(table, "OnDropDown", EventArgs.Empty);
					PageRun.Call(idField, "OnDropDown", EventArgs.Empty);
					// The messages are copied while the window is still open, so they can be
					// checked after the run ends.
					messages = r.Messages.ToArray();
				}
			}, new WizardPage());
			Assert.Empty(messages);
			Assert.Empty(table.Items);
			Assert.Empty(idField.Items);
		}

		[Fact]
		public void SQLiteCreatesItsTableInItsDefaultFileAndListsIt()
		{
			DatabaseConnection connection = new SQLiteDatabaseConnection();
			// The configured default path can point into a folder that does not exist yet, so the
			// folder and an empty file are made first.
			connection.DatabaseName = connection.GetConfigValue("Database"); // as the main window fills it in
			Directory.CreateDirectory(Path.GetDirectoryName(connection.DatabaseName));
			SQLiteConnection.CreateFile(connection.DatabaseName);
			try
			{
				Assert.True(connection.CheckConnection());
				Assert.Equal(new[] { "usertbl" }, connection.GetTables());
				// In a file with no table yet, the code creates usertbl itself, and its columns
				// come back in creation order.
				Assert.Equal(new[] { "template", "dbid", "hash_name", "id" }, connection.GetColumns("usertbl"));
			}
			finally
			{
				SQLiteConnection.ClearAllPools();
				// The default file lies outside this test's temporary folder, so Dispose would not
				// remove it.
				File.Delete(connection.DatabaseName);
			}
		}

		[Theory]
		[InlineData("SQLite")]
		[InlineData("MySql")]
		[InlineData("Postgres")]
		[InlineData("Odbc")]
		public void EnrollsAndDeletesTemplates(string provider)
		{
			DatabaseConnection connection = Create(provider);
			// ODBC rows are checked through the Postgres connection, so the ODBC data source has
			// to reach that same database.
			string reader = provider == "Odbc" ? "Postgres" : provider;
			// Fresh ids keep rows left behind on the shared servers from matching.
			string[] ids = { Guid.NewGuid().ToString("N"), Guid.NewGuid().ToString("N"), Guid.NewGuid().ToString("N") };
			// The zero, 128 and 255 bytes check that binary data comes back unchanged.
			byte[] template = { 0, 1, 2, 255, 128, 7 };
			List<string[]> told = new List<string[]>();
			// Every DatabaseChanged event adds its ids, so with one event per enrollment told[2]
			// holds the third id.
			connection.DatabaseChanged += (s, e) => told.Add(e.Ids);

			foreach (string id in ids)
			{
				connection.EnrollTemplate(id, template, new Dictionary<string, string> { { "name", "person " + id } });
			}
			List<object[]> rows = Rows(reader, ids[0]);
			Assert.Single(rows);
			Assert.Equal(template, (byte[])rows[0][0]);
			Assert.Equal("person " + ids[0], rows[0][1]);
			Assert.Equal(new[] { ids[2] }, told[2]);

			connection.DeleteTemplate(ids[0]);
			Assert.Empty(Rows(reader, ids[0]));
			Assert.Single(Rows(reader, ids[1]));
			connection.DeleteTemplates(new[] { ids[1], ids[2] });
			Assert.Empty(Rows(reader, ids[1]));
			Assert.Empty(Rows(reader, ids[2]));
			// The last event comes from DeleteTemplates and carries both ids in the order they
			// were passed.
			Assert.Equal(new[] { ids[1], ids[2] }, told[told.Count - 1]);
		}

		[Theory]
		[InlineData("SQLite")]
		[InlineData("MySql")]
		[InlineData("Postgres")]
		[InlineData("Odbc")]
		public void MissingTableAndBadCredentialsReportTheirCause(string provider)
		{
			DatabaseConnection connection = Create(provider);
			connection.Table = "no_such_table";
			// Errors nest three deep: the outer message is generic, the middle one names the
			// operation, and the innermost comes from the driver and names the table.
			Exception e = Assert.Throws<Exception>(() => connection.EnrollTemplate("x", new byte[] { 1 }, new Dictionary<string, string>()));
			Assert.Equal("Error communicating with database.", e.Message);
			Assert.Equal("Person could not be enrolled to database.", e.InnerException.Message);
			Assert.Contains("no_such_table", e.InnerException.InnerException.Message);
			e = Assert.Throws<Exception>(() => connection.DeleteTemplate("x"));
			Assert.StartsWith("Error while deleting from database", e.InnerException.Message);
			Assert.Contains("no_such_table", e.InnerException.InnerException.Message);

			// SQLite has no credentials, so only the server providers get the wrong-password case.
			if (provider != "SQLite")
			{
				connection = Create(provider, "wrong");
				e = Assert.Throws<Exception>(() => connection.EnrollTemplate("x", new byte[] { 1 }, new Dictionary<string, string>()));
				Assert.Equal("Error communicating with database.", e.Message);
				Assert.NotNull(e.InnerException);
			}
		}
	}
}
