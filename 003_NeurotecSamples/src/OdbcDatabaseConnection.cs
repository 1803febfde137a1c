/*
 * Implements the database connection over ODBC, using the server address as the data source name.
 * Each operation opens its own connection, runs one statement or schema query, and closes it in a
 * finally block. Enrolling inserts one row and deleting removes rows one id at a time; both raise
 * the base class's change notification only after their statements succeed. Schema lookups and the
 * connection check turn failures into null or false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.Odbc;
using System.Data;

namespace Neurotec.Samples
{
	public class OdbcDatabaseConnection : DatabaseConnection
	{
		public OdbcDatabaseConnection() 
			: base("Odbc")
		{
		}

		private string GetConnectionString()
		{
			OdbcConnectionStringBuilder builder = new OdbcConnectionStringBuilder();
			builder.Dsn = ServerAddress;
			// UID and PWD are left out when null or empty; the connection string then holds only
			// the DSN.
			if (!String.IsNullOrEmpty(UserId)) builder.Add("UID", UserId);
			if (!String.IsNullOrEmpty(Password)) builder.Add("PWD", Password);
			return builder.ConnectionString;
		}

		/// <summary>
		/// Any exception from building or opening the connection yields false, and finally still
		/// closes a connection that was created.
		/// </summary>
		public override bool CheckConnection()
		{
			OdbcConnection connection = null;
			try
			{
				connection = new OdbcConnection(GetConnectionString());
				connection.Open();
				return true;
			}
			catch
			{
				return false;
			}
			finally
			{
				if (connection != null) connection.Close();
			}
		}

		public override string GetConfigValue(string configName)
		{
			return string.Empty;
		}

		public override void EnrollTemplate(string templateId, byte[] packetTemplate, Dictionary<string, string> additionalFields)
		{
			OdbcConnection connection = null;
			OdbcCommand command = null;
			try
			{
				connection = new OdbcConnection(GetConnectionString());
				connection.Open();
				command = connection.CreateCommand();
				command.Connection = connection;
				StringBuilder columnNames = new StringBuilder();
				StringBuilder parameterNames = new StringBuilder();
				int index = 0;
				// ODBC markers are positional '?', so parameters must be added as id, template,
				// then extra fields. The extra fields follow the dictionary's enumeration order,
				// which this loop and the one below share.
				foreach (KeyValuePair<string, string> pair in additionalFields)
				{
					columnNames.AppendFormat(", {0}", pair.Key);
					parameterNames.Append(", ?");
					index++;
				}
				try
				{
					// With fields {Name: Ann}, the text becomes INSERT INTO T (Id, Tpl, Hash,
					// Name) VALUES (?, ?, 4711, ?). The hash value is a random integer from 0 to
					// 65534, formatted into the SQL rather than bound.
					command.CommandText = string.Format("INSERT INTO {0} ({1}, {2}, {3}{4}) VALUES (?, ?, {5}{6})",
						Table, IdColumnName, TemplateColumnName, HashColumnName, columnNames, new Random().Next(65535), parameterNames);
					OdbcParameter parameter = command.Parameters.Add(string.Empty, OdbcType.Text);
					parameter.Value = templateId;
					parameter = command.Parameters.Add(string.Empty, OdbcType.VarBinary);
					parameter.Value = packetTemplate;

					index = 0;
					foreach (KeyValuePair<string, string> pair in additionalFields)
					{
						command.Parameters.AddWithValue(string.Empty, pair.Value);
						index++;
					}

					command.ExecuteNonQuery();
					FireDatabaseChanged(new string[] { templateId });
				}
				catch (Exception ex)
				{
					// A failure after Open is wrapped here as an enrollment error and then wrapped
					// again by the outer catch, so the original exception sits two InnerException
					// levels down.
					throw (new Exception("Person could not be enrolled to database.", ex));
				}
			}
			catch (Exception ex)
			{
				throw new Exception("Error communicating with database.", ex);
			}
			finally
			{
				if (command != null) command.Dispose();
				if (connection != null) connection.Close();
			}

		}

		public override void DeleteTemplate(string templateId)
		{
			this.DeleteTemplates(new string[] { templateId });
		}

		/// <summary>
		/// Each id gets its own connection. If one delete throws, the loop stops, earlier rows stay
		/// deleted, and no change event fires.
		/// </summary>
		public override void DeleteTemplates(string[] templateIds)
		{
			foreach (string templateId in templateIds)
			{
				DeleteTemplateInternal(templateId);
			}
			FireDatabaseChanged(templateIds);
		}

		private void DeleteTemplateInternal(string templateId)
		{
			OdbcConnection connection = null;
			OdbcCommand command = null;
			try
			{
				connection = new OdbcConnection(GetConnectionString());
				connection.Open();
				command = connection.CreateCommand();
				command.Connection = connection;
				try
				{
					command.CommandText = string.Format("DELETE FROM {0} WHERE {1} = ?", Table, IdColumnName);
					OdbcParameter parameter = command.Parameters.Add(string.Empty, OdbcType.Text);
					parameter.Value = templateId;
					command.ExecuteNonQuery();
				}
				catch (Exception ex)
				{
					throw (new Exception("Error while deleting from database.", ex));
				}
			}
			catch (Exception ex)
			{
				throw new Exception("Error communicating with database.", ex);
			}
			finally
			{
				if (command != null) command.Dispose();
				if (connection != null) connection.Close();
			}
		}

		public override string[] GetTables()
		{
			OdbcConnection connection = null;
			try
			{
				connection = new OdbcConnection(GetConnectionString());
				connection.Open();
				using (DataTable schema = connection.GetSchema(OdbcMetaDataCollectionNames.Tables))
				{
					string[] result = new string[schema.Rows.Count];
					for (int i = 0; i < result.Length; i++)
					{
						DataRow row = schema.Rows[i];
						result[i] = row["TABLE_NAME"].ToString();
					}
					return result;
				}
			}
			catch
			{
				// Any failure returns null rather than an empty array, so callers must tell it
				// apart from a database with no tables.
				return null;
			}
			finally
			{
				if (connection != null) connection.Close();
			}
		}

		public override string[] GetColumns(string table)
		{
			OdbcConnection connection = null;
			try
			{
				connection = new OdbcConnection(GetConnectionString());
				connection.Open();
				// The restrictions are catalog, schema and table name; rows are then kept only on
				// an exact TABLE_NAME match.
				using (DataTable schema = connection.GetSchema(OdbcMetaDataCollectionNames.Columns, new string[] {null, null, table}))
				{
					List<string> columns = new List<string>();
					foreach (DataRow row in schema.Rows)
					{
						if (row["TABLE_NAME"].ToString() == table)
						{
							columns.Add(row["COLUMN_NAME"].ToString());
						}
					}
					return columns.ToArray();
				}
			}
			catch
			{
				return null;
			}
			finally
			{
				if (connection != null) connection.Close();
			}
		}
	}
}
