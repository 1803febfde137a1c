/*
 * Inserts and deletes template rows in an Oracle table and lists the current user's tables and
 * columns through System.Data.OracleClient. Each call opens its own connection and closes or
 * disposes it in a finally block. Column names are double-quoted in the SQL, which makes Oracle
 * match them case-sensitively, while the table name is left unquoted. Placeholders are written
 * with a colon in the SQL text but registered without it in the parameter collection.
 * GetConfigValue supplies fixed defaults for the connection settings.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Data.OracleClient;
using Neurotec.Samples.DatabaseConnectors;
using Oracle = System.Data.OracleClient;

namespace Neurotec.Samples
{
	public class OracleDatabaseConnection : DatabaseConnection
	{
		public OracleDatabaseConnection()
			: base("Oracle")
		{
		}

		#region IDatabaseConnection

		public override string GetConfigValue(string configName)
		{
			switch (configName)
			{
				case "User":
				case "Password":
					return "HR";
				case "Host":
					return "127.0.0.1";
				case "Database":
					return "XE";
				default:
					return base.GetConfigValue(configName);
			}
		}

		/// <summary>
		/// Yields true once Open succeeds and false on an OracleException; other exceptions
		/// propagate. The connection is always closed.
		/// </summary>
		public override bool CheckConnection()
		{
			OracleConnection connection = null;
			try
			{
				connection = new OracleConnection(GetConnectionString());
				connection.Open();
				return true;

			}
			catch (OracleException)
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

		/// <summary>
		/// Quoting each additional key keeps its exact case. A key "Name" therefore targets the
		/// column "Name", not NAME.
		/// </summary>
		public override void EnrollTemplate(string templateId, byte[] packetTemplate, Dictionary<string, string> additionalFields)
		{

			OracleConnection connection = null;
			OracleCommand cmd = null;

			try
			{
				connection = new OracleConnection(GetConnectionString());
				connection.Open();
				cmd = connection.CreateCommand();
				cmd.Connection = connection;
				StringBuilder additionalColumns = new StringBuilder();
				StringBuilder additionalValues = new StringBuilder();
				int i = 0;
				foreach (KeyValuePair<string, string> column in additionalFields)
				{
					additionalColumns.AppendFormat(", \"{0}\"", column.Key);
					additionalValues.AppendFormat(", :additional{0}", i);
					++i;
				}
				try
				{
					// The placeholders :dbid and :template pair with the parameters named "dbid"
					// and "template" below. The third value is a random number from 0 to 65534
					// written as a literal.
					cmd.CommandText = string.Format("INSERT INTO {0} (\"{1}\", \"{2}\", \"{3}\"{4}) VALUES (:dbid, :template, {5}{6})",
						Table, IdColumnName, TemplateColumnName, HashColumnName, additionalColumns, new Random().Next(65535), additionalValues);

					OracleParameter parameter = cmd.Parameters.Add("dbid", Oracle.OracleType.VarChar);
					parameter.Value = templateId;
					parameter = cmd.Parameters.Add("template", Oracle.OracleType.Blob);
					parameter.Value = packetTemplate;
					i = 0;
					foreach (KeyValuePair<string, string> column in additionalFields)
					{
						// Each value is bound by name as additional{i}, with the same counter used
						// when the placeholders were built, so the i-th key and the i-th value
						// stay together.
						Oracle.OracleParameter additionalParameter = new Oracle.OracleParameter(string.Format("additional{0}", i), column.Value);
						cmd.Parameters.Add(additionalParameter);
						++i;
					}

					cmd.ExecuteNonQuery();

					FireDatabaseChanged(new string[] { templateId });
				}
				catch (Exception e)
				{
					// The outer catch wraps this exception again, so callers receive "Error
					// communicating with database." with this as its inner exception.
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
		/// Deletes ids one connection at a time. An exception stops the loop and skips the
		/// notification for the whole array.
		/// </summary>
		public override void DeleteTemplates(string[] templateIds)
		{
			foreach (string id in templateIds) DeleteTemplateInternal(id);

			FireDatabaseChanged(templateIds);
		}

		private void DeleteTemplateInternal(string templateId)
		{
			OracleConnection connection = null;
			OracleCommand cmd = null;

			try
			{
				connection = new OracleConnection(GetConnectionString());
				connection.Open();
				cmd = connection.CreateCommand();
				cmd.Connection = connection;
				try
				{
					// The id column is quoted and so must match its stored case exactly.
					cmd.CommandText = string.Format("DELETE FROM {0} WHERE \"{1}\" = :dbid", Table, IdColumnName);
					OracleParameter parameter = cmd.Parameters.Add("dbid", Oracle.OracleType.VarChar);
					parameter.Value = templateId;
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

		public override string[] GetColumns(string table)
		{
			OracleConnection connection = null;
			OracleCommand command = null;
			OracleDataReader reader = null;
			try
			{
				connection = new OracleConnection(GetConnectionString());
				connection.Open();
				// user_tab_columns covers only tables owned by the connected user, and the
				// table_name comparison is exact. A table created unquoted as users is stored as
				// USERS, so passing "users" returns no columns.
				string query = "SELECT column_name FROM user_tab_columns WHERE table_name=:tableName";
				command = new OracleCommand(query, connection);
				command.Parameters.AddWithValue("tableName", table ?? string.Empty);
				reader = command.ExecuteReader();
				List<string> tables = new List<string>();
				while (reader.Read())
				{
					tables.Add(reader.GetString(0));
				}
				return tables.ToArray();
			}
			catch (Exception e)
			{
				// Every exception, not just OracleException, is replaced by one carrying only the
				// message text.
				throw new Exception(string.Format("Failed to populate table's column list:\n{0}", e.Message));
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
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
			OracleConnection connection = null;
			OracleCommand command = null;
			OracleDataReader reader = null;
			try
			{
				connection = new OracleConnection(GetConnectionString());
				connection.Open();
				// tabs lists only tables owned by the connected user.
				command = new OracleCommand("select table_name from tabs", connection);
				reader = command.ExecuteReader();
				List<string> tables = new List<string>();
				while (reader.Read())
				{
					tables.Add(reader.GetString(0));
				}
				return tables.ToArray();
			}
			catch (Exception e)
			{
				throw new Exception(string.Format("Failed to populate tables list:\n{0}", e.Message));
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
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

		private string GetConnectionString()
		{
			return string.Format("Data Source={0}/{1};User Id={2};Password={3};", ServerAddress, DatabaseName, UserId, Password);
		}

		#endregion

	}
}
