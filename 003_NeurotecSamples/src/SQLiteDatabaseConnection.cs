/*
 * Inserts and deletes template rows in a local SQLite database file and lists its tables and
 * columns through System.Data.SQLite. The ServerType chosen at construction picks the subfolder
 * where the database file is expected and becomes part of the connection name. Every operation
 * opens a connection to that file and first runs CheckCreateDatabase, which creates the usertbl
 * table if it is missing. Because the connection string sets FailIfMissing, the file itself must
 * already exist. Changes are reported through FireDatabaseChanged.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Text;
using Neurotec.Samples.DatabaseConnectors;

namespace Neurotec.Samples
{
	public class SQLiteDatabaseConnection : DatabaseConnection
	{
		/// <summary>
		/// The server type fixed at construction. It is used only to build the database file path
		/// in GetConfigValue.
		/// </summary>
		private ServerType _type;

		public SQLiteDatabaseConnection()
			: this(ServerType.NServer)
		{

		}

		/// <summary>
		/// The base name becomes, for example, "SQLite - NServer" when type is ServerType.NServer.
		/// </summary>
		public SQLiteDatabaseConnection(ServerType type)
			: base(string.Format("SQLite - {0}", type))
		{
			_type = type;
		}

		/// <summary>
		/// Host, User and Password are empty because a file database needs none. Database resolves
		/// to a path under the application location. On Windows with type NServer, the format
		/// places the separator at {2}, the type at {0} and "database.db" at {1}, giving
		/// "&lt;app&gt;\Server\NServer\database.db". On Unix and macOS the base path is first moved
		/// two directories up.
		/// </summary>
		public override string GetConfigValue(string configName)
		{
			switch (configName)
			{
				case "Host":
				case "User":
				case "Password":
					return string.Empty;
				case "Database":
					{
						string path = Utilities.GetCurrentApplicationLocation();
						if (Environment.OSVersion.Platform == PlatformID.MacOSX || Environment.OSVersion.Platform == PlatformID.Unix)
						{
							// GetParent gives the directory above the application location and
							// .Parent one more level above that.
							path = Directory.GetParent(path).Parent.FullName;
							if (Environment.OSVersion.Platform == PlatformID.Unix)
							{
								return Path.Combine(path, string.Format("Linux_x86{2}{0}{2}{1}", _type, "database.db", Path.DirectorySeparatorChar));
							}
							else
							{
								return Path.Combine(path, string.Format("MacOSX_universal{2}{0}{2}{1}", _type, "database.db", Path.DirectorySeparatorChar));
							}
						}
						else
						{
							return Path.Combine(path, string.Format("Server{2}{0}{2}{1}", _type, "database.db", Path.DirectorySeparatorChar));
						}
					}
				default:
					return base.GetConfigValue(configName);
			}
		}

		#region IDatabaseConnection

		/// <summary>
		/// Opens the file and ensures the table exists. Any exception at all makes the result
		/// false, and the connection is disposed in every case.
		/// </summary>
		public override bool CheckConnection()
		{
			SQLiteConnection connection = null;
			try
			{
				connection = new SQLiteConnection(GetConnectionString());
				connection.Open();
				CheckCreateDatabase(connection);
				return true;
			}
			catch
			{
			}
			finally
			{
				if (connection != null)
				{
					connection.Dispose();
				}
			}
			return false;
		}

		/// <summary>
		/// Unlike the other connections, a null additionalFields is accepted and simply adds no
		/// extra columns.
		/// </summary>
		public override void EnrollTemplate(string templateId, byte[] packetTemplate, Dictionary<string, string> additionalFields)
		{

			SQLiteConnection connection = null;
			SQLiteCommand cmd = null;

			try
			{
				connection = new SQLiteConnection(GetConnectionString());
				connection.Open();
				CheckCreateDatabase(connection);
				cmd = connection.CreateCommand();
				cmd.Connection = connection;
				StringBuilder additionalColumns = new StringBuilder();
				StringBuilder additionalValues = new StringBuilder();
				int i = 0;
				if (additionalFields != null)
				{
					foreach (KeyValuePair<string, string> column in additionalFields)
					{
						additionalColumns.AppendFormat(", {0}", column.Key);
						additionalValues.AppendFormat(", @additional{0}", i);
						++i;
					}
				}
				try
				{
					// The hash column receives a random value from 0 to 65534 as a literal in the
					// SQL text.
					cmd.CommandText = string.Format("INSERT INTO {0} ({1}, {2}, {3}{4}) VALUES (@dbid, @template, {5}{6})",
						Table, IdColumnName, TemplateColumnName, HashColumnName, additionalColumns, new Random().Next(65535), additionalValues);

					// AddWithValue lets the provider infer types, so the id binds as text and the
					// byte array as a blob.
					cmd.Parameters.AddWithValue("@dbid", templateId);
					cmd.Parameters.AddWithValue("@template", packetTemplate);
					i = 0;
					if (additionalFields != null)
					{
						foreach (KeyValuePair<string, string> column in additionalFields)
						{
							cmd.Parameters.AddWithValue(string.Format("@additional{0}", i), column.Value);
							++i;
						}
					}
					cmd.ExecuteNonQuery();
					FireDatabaseChanged(new string[] { templateId });
				}
				catch (Exception e)
				{
					// The outer catch wraps this once more, so callers see "Error communicating
					// with database." on top.
					throw new Exception("Person could not be enrolled to database.", e);
				}

			}
			catch (Exception e)
			{
				throw new Exception("Error communicating with database.", e);
			}
			finally
			{
				if (cmd != null)
				{
					cmd.Dispose();
				}
				if (connection != null)
				{
					connection.Close();
				}
			}
		}

		public override void DeleteTemplate(string templateId)
		{
			DeleteTemplateInternal(templateId);

			FireDatabaseChanged(new string[] { templateId });
		}

		/// <summary>
		/// Each id uses its own connection. If one delete fails, the rest are skipped and no
		/// notification is raised for any of them.
		/// </summary>
		public override void DeleteTemplates(string[] templateIds)
		{
			foreach (string id in templateIds) DeleteTemplateInternal(id);

			FireDatabaseChanged(templateIds);
		}

		private void DeleteTemplateInternal(string templateId)
		{
			SQLiteConnection connection = null;
			SQLiteCommand cmd = null;

			try
			{
				connection = new SQLiteConnection(GetConnectionString());
				connection.Open();
				CheckCreateDatabase(connection);
				cmd = connection.CreateCommand();
				cmd.Connection = connection;
				try
				{
					cmd.CommandText = string.Format("DELETE FROM {0} WHERE {1} = @dbid", Table, IdColumnName);
					cmd.Parameters.AddWithValue("dbid", templateId);
					cmd.ExecuteNonQuery();
				}
				catch (Exception e)
				{
					throw new Exception("Error while deleting from database.", e);
				}
			}
			catch (Exception e)
			{
				throw new Exception("Error communicating with database.", e);
			}
			finally
			{
				if (cmd != null)
				{
					cmd.Dispose();
				}
				if (connection != null)
				{
					connection.Close();
				}
			}
		}

		public override string[] GetTables()
		{
			SQLiteConnection connection = null;
			SQLiteCommand cmd = null;
			SQLiteDataReader reader = null;
			try
			{
				connection = new SQLiteConnection(GetConnectionString());
				connection.Open();
				CheckCreateDatabase(connection);
				// sqlite_master lists schema objects, and the type filter keeps only tables,
				// including usertbl created by CheckCreateDatabase.
				cmd = new SQLiteCommand("SELECT name FROM SQLITE_MASTER where type='table'", connection);
				reader = cmd.ExecuteReader();
				List<string> tables = new List<string>();
				while (reader.Read())
				{
					tables.Add(reader.GetString(0));
				}
				return tables.ToArray();
			}
			catch (SQLiteException e)
			{
				throw new Exception(string.Format("Failed to populate table list:\n{0}", e.Message));
			}
			finally
			{
				if (reader != null)
				{
					reader.Dispose();
				}
				if (cmd != null)
				{
					cmd.Dispose();
				}
				if (connection != null)
				{
					connection.Dispose();
				}
			}
		}

		public override string[] GetColumns(string table)
		{
			SQLiteConnection connection = null;
			try
			{
				connection = new SQLiteConnection(GetConnectionString());
				connection.Open();
				CheckCreateDatabase(connection);
				List<string> columns = new List<string>();
				// In the restriction array the third slot is the table name, and the first two
				// (catalog and schema) stay null. Each returned row gives one column of the
				// matching table.
				System.Data.DataTable dt = connection.GetSchema("Columns", new String[] { null, null, table });
				foreach (System.Data.DataRow dr in dt.Rows)
				{
					columns.Add((string)dr["column_name"]);
				}
				return columns.ToArray();
			}
			catch (SQLiteException e)
			{
				// Here the original SQLiteException is kept as the inner exception, unlike in
				// GetTables.
				throw new Exception(string.Format("Failed to populate table's column list:\n{0}", e.Message), e);
			}
			finally
			{
				if (connection != null)
				{
					connection.Dispose();
				}
			}
		}

		/// <summary>
		/// DatabaseName is used as the file path. FailIfMissing=True makes Open throw when the file
		/// is absent rather than create it, and New=False likewise does not request a new database.
		/// </summary>
		private string GetConnectionString()
		{
			StringBuilder connectionStringBuilder = new StringBuilder();
			connectionStringBuilder.AppendFormat("Data Source={0}", DatabaseName);
			connectionStringBuilder.Append(";UseUTF16Encoding=False");
			connectionStringBuilder.Append(";Synchronous=Normal");
			connectionStringBuilder.Append(";Version=3");
			connectionStringBuilder.Append(";New=False");
			connectionStringBuilder.Append(";FailIfMissing=True");
			return connectionStringBuilder.ToString();
		}

		/// <summary>
		/// Creates usertbl with template, dbid, hash_name and an integer primary key id if it is
		/// not already there. Every error is swallowed, so a failure shows up only later when the
		/// next command runs against the missing table.
		/// </summary>
		private static void CheckCreateDatabase(SQLiteConnection connection)
		{
			SQLiteCommand cmd = null;
			try
			{
				cmd = new SQLiteCommand("CREATE TABLE IF NOT EXISTS \"usertbl\" (\"template\" BLOB NOT NULL,\"dbid\" BLOB NOT NULL,\"hash_name\" INTEGER NOT NULL,\"id\" INTEGER PRIMARY KEY NOT NULL);", connection);
				cmd.ExecuteNonQuery();
			}
			catch
			{
			}
			finally
			{
				if (cmd != null)
				{
					cmd.Dispose();
				}
			}
		}

		#endregion

	}
}
