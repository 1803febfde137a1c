/*
 * Inserts and deletes template rows in a Microsoft SQL Server table and lists the server's tables
 * and columns, using System.Data.SqlClient behind the DatabaseConnection base class. Each public
 * call builds a connection string from the inherited ServerAddress, DatabaseName, UserId and
 * Password, then opens its own connection, runs one command and closes it, so no connection is
 * kept between calls. Table and column names from the inherited settings are written into the SQL
 * text. Ids, template bytes and extra field values are bound as parameters. Successful inserts and
 * deletes notify listeners through FireDatabaseChanged.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Collections.Generic;
using Neurotec.Samples.DatabaseConnectors;

namespace Neurotec.Samples
{
	public class MsSqlDatabaseConnection : DatabaseConnection
	{
		public MsSqlDatabaseConnection()
			: base("MSSql")
		{
		}

		#region IDatabaseConnection

		/// <summary>
		/// Returns true as soon as Open succeeds and false when it throws a SqlException; the
		/// finally block closes the connection either way. Other exception types are not caught and
		/// reach the caller.
		/// </summary>
		public override bool CheckConnection()
		{
			SqlConnection connection = null;
			try
			{
				connection = new SqlConnection(GetConnectionString());
				connection.Open();
				return true;
			}
			catch (SqlException)
			{
			}
			finally
			{
				if (connection != null)
				{
					connection.Close();
				}
			}

			return false;
		}

		public override void EnrollTemplate(string templateId, byte[] packetTemplate, Dictionary<string, string> additionalFields)
		{
			SqlConnection connection = null;
			SqlCommand cmd = null;

			try
			{
				connection = new SqlConnection(GetConnectionString());
				connection.Open();
				cmd = connection.CreateCommand();
				cmd.Connection = connection;
				StringBuilder additionalColumns = new StringBuilder();
				StringBuilder additionalValues = new StringBuilder();
				int i = 0;
				foreach (KeyValuePair<string, string> column in additionalFields)
				{
					additionalColumns.AppendFormat(", {0}", column.Key);
					additionalValues.AppendFormat(", @additional{0}", i);
					++i;
				}
				try
				{
					// The hash column gets new Random().Next(65535), a value from 0 to 65534,
					// written literally into the statement rather than bound.
					cmd.CommandText = string.Format("INSERT INTO {0} ({1}, {2}, {3}{4}) VALUES (@dbid, @template, {5}{6})",
						Table, IdColumnName, TemplateColumnName, HashColumnName, additionalColumns, new Random().Next(65535), additionalValues);

					SqlParameter parameter = cmd.Parameters.Add("@dbid", SqlDbType.VarChar);
					parameter.Value = templateId;
					parameter = cmd.Parameters.Add("@template", SqlDbType.VarBinary);
					parameter.Value = packetTemplate;
					i = 0;
					foreach (KeyValuePair<string, string> column in additionalFields)
					{
						cmd.Parameters.AddWithValue(string.Format("@additional{0}", i), column.Value);
						++i;
					}

					cmd.ExecuteNonQuery();

					FireDatabaseChanged(new string[] { templateId });
				}
				catch (Exception e)
				{
					// This exception is wrapped again by the outer catch, so callers see "Error
					// communicating with database." with this message as its inner exception and
					// the original error one level below that.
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
		/// Each id is deleted on its own connection, in array order, and one notification then
		/// carries the whole array. If a delete throws, the loop stops, rows already deleted stay
		/// deleted and no notification is raised. An empty array deletes nothing but still
		/// notifies.
		/// </summary>
		public override void DeleteTemplates(string[] templateIds)
		{
			foreach (string id in templateIds) DeleteTemplateInternal(id);

			FireDatabaseChanged(templateIds);
		}

		/// <summary>
		/// Removes every row whose id column equals templateId. An id that matches no row affects
		/// zero rows and raises no error.
		/// </summary>
		private void DeleteTemplateInternal(string templateId)
		{
			SqlConnection connection = null;
			SqlCommand cmd = null;
			try
			{
				connection = new SqlConnection(GetConnectionString());
				connection.Open();
				cmd = connection.CreateCommand();
				cmd.Connection = connection;
				try
				{
					cmd.CommandText = string.Format("DELETE FROM {0} WHERE {1} = @dbid", Table, IdColumnName);
					SqlParameter parameter = cmd.Parameters.Add("dbid", SqlDbType.VarChar);
					parameter.Value = templateId;
					cmd.ExecuteNonQuery();
				}
				catch (Exception e)
				{
					throw new Exception("Error while deleting from database", e);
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

		public override string[] GetColumns(string table)
		{
			SqlConnection connection = null;
			SqlCommand command = null;
			SqlDataReader reader = null;

			try
			{
				connection = new SqlConnection(GetConnectionString());
				connection.Open();
				// The first two characters of ServerVersion decide which catalog is queried. A
				// "08" prefix uses sysobjects/syscolumns; any other prefix uses
				// sys.tables/sys.columns.
				bool isSql2000 = connection.ServerVersion.Substring(0, 2) == "08";

				if (isSql2000)
				{
					command = new SqlCommand("select name from syscolumns where id = (SELECT id FROM sysobjects WHERE xtype='U' AND type='U' AND name = @table)", connection);
				}
				else
				{
					command = new SqlCommand("select name from sys.columns where object_id = (SELECT object_id FROM sys.tables where name = @table)", connection);
				}
				// A null table name is sent as an empty string, so the parameter always has a
				// value.
				command.Parameters.AddWithValue("@table", table ?? string.Empty);

				reader = command.ExecuteReader();

				List<string> tables = new List<string>();
				if (reader != null)
				{
					while (reader.Read())
					{
						tables.Add(reader.GetString(0));
					}
				}
				return tables.ToArray();
			}
			catch (SqlException e)
			{
				// Only SqlException is translated, and the new exception carries only its message
				// text. Other exceptions pass through unchanged.
				throw new Exception(string.Format("Failed to populate table's column list:\n{0}", e.Message));
			}
			finally
			{
				if (reader != null)
				{
					reader.Dispose();
				}
				if (command != null)
				{
					command.Dispose();
				}
				if (connection != null)
				{
					connection.Dispose();
				}
			}
		}

		public override string[] GetTables()
		{
			SqlConnection connection = null;
			SqlCommand command = null;
			SqlDataReader reader = null;

			try
			{
				connection = new SqlConnection(GetConnectionString());
				connection.Open();
				bool isSql2000 = connection.ServerVersion.Substring(0, 2) == "08";

				if (isSql2000)
				{
					command = new SqlCommand("SELECT name FROM sysobjects WHERE xtype='U' AND type='U'", connection);
				}
				else
				{
					command = new SqlCommand("SELECT name FROM sys.tables", connection);
				}

				reader = command.ExecuteReader();

				List<string> tables = new List<string>();
				if (reader != null)
				{
					while (reader.Read())
					{
						tables.Add(reader.GetString(0));
					}
				}
				return tables.ToArray();
			}
			catch (SqlException e)
			{
				throw new Exception(string.Format("Failed to populate tables list:\n{0}", e.Message));
			}
			finally
			{
				if (reader != null)
				{
					reader.Dispose();
				}
				if (command != null)
				{
					command.Dispose();
				}
				if (connection != null)
				{
					connection.Dispose();
				}
			}
		}

		/// <summary>
		/// Trusted_Connection (Windows authentication) is used only when both UserId and Password
		/// equal string.Empty. A null value does not match, so in that case the credentials are
		/// embedded as a SQL login.
		/// </summary>
		private string GetConnectionString()
		{
			if (UserId == string.Empty && Password == string.Empty)
			{
				return string.Format("Server={0};Database={1};Trusted_Connection=True;", ServerAddress, DatabaseName);
			}
			else
			{
				return string.Format("Data Source={0};Initial Catalog={1};User Id={2};Password={3};", ServerAddress, DatabaseName, UserId, Password);
			}
		}

		#endregion
	}
}
