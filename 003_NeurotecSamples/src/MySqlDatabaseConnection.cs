/*
 * Inserts and deletes template rows in a MySQL table and lists its tables and columns through
 * MySql.Data. It follows the same per-call open, run and close pattern as the other connections,
 * but uses ?-prefixed placeholders. GetTables and GetColumns return null on a MySqlException
 * instead of throwing. Because the connection string disables pooling, every call opens a fresh
 * physical connection.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using Neurotec.Samples.DatabaseConnectors;
using MySql.Data.MySqlClient;

namespace Neurotec.Samples
{
	public class MySqlDatabaseConnection : DatabaseConnection
	{
		public MySqlDatabaseConnection()
			: base("MySql")
		{
		}


		#region IDatabaseConnection

		/// <summary>
		/// Returns true only if Open succeeds. A MySqlException yields false; other exceptions
		/// propagate. The connection is closed in every case.
		/// </summary>
		public override bool CheckConnection()
		{
			MySqlConnection connection = null;
			try
			{
				connection = new MySqlConnection(GetConnectionString());
				connection.Open();
				return true;
			}
			catch (MySqlException)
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
		/// Builds the column list and ?additional{i} placeholders in one pass and binds the values
		/// in a second pass with a reset counter, so keys and values stay paired by position. The
		/// id binds as a string and the template bytes as LongBlob. Errors come out wrapped twice,
		/// with the outer message "Error communicating with database.".
		/// </summary>
		public override void EnrollTemplate(string templateId, byte[] packetTemplate, Dictionary<string, string> additionalFields)
		{
			MySqlConnection connection = null;
			MySqlCommand cmd = null;

			try
			{
				connection = new MySqlConnection(GetConnectionString());
				connection.Open();
				cmd = connection.CreateCommand();
				cmd.Connection = connection;
				StringBuilder additionalColumns = new StringBuilder();
				StringBuilder additionalValues = new StringBuilder();
				int i = 0;
				foreach (KeyValuePair<string, string> column in additionalFields)
				{
					additionalColumns.AppendFormat(", {0}", column.Key);
					additionalValues.AppendFormat(", ?additional{0}", i);
					++i;
				}
				try
				{
					// The hash value, 0 to 65534 from Random.Next(65535), is placed in the SQL
					// text directly and is not a parameter.
					cmd.CommandText = string.Format("INSERT INTO {0} ({1}, {2}, {3}{4}) VALUES (?dbid, ?template, {5}{6})",
						Table, IdColumnName, TemplateColumnName, HashColumnName, additionalColumns, new Random().Next(65535), additionalValues);

					MySqlParameter parameter = cmd.Parameters.Add("?dbid", MySqlDbType.String);
					parameter.Value = templateId;
					parameter = cmd.Parameters.Add("?template", MySqlDbType.LongBlob);
					parameter.Value = packetTemplate;
					i = 0;
					foreach (KeyValuePair<string, string> column in additionalFields)
					{
						cmd.Parameters.AddWithValue(string.Format("?additional{0}", i), column.Value);
						++i;
					}

					cmd.ExecuteNonQuery();

					FireDatabaseChanged(new string[] { templateId });
				}
				catch (Exception e)
				{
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
		/// Deletes one id per connection in order. A failure stops the loop before
		/// FireDatabaseChanged, so listeners are not told about rows already removed.
		/// </summary>
		public override void DeleteTemplates(string[] templateIds)
		{
			foreach (string id in templateIds) DeleteTemplateInternal(id);

			FireDatabaseChanged(templateIds);
		}

		private void DeleteTemplateInternal(string templateId)
		{
			MySqlConnection connection = null;
			MySqlCommand cmd = null;

			try
			{
				connection = new MySqlConnection(GetConnectionString());
				connection.Open();
				cmd = connection.CreateCommand();
				cmd.Connection = connection;
				try
				{
					cmd.CommandText = string.Format("DELETE FROM {0} WHERE {1} = ?dbid", Table, IdColumnName);
					MySqlParameter parameter = cmd.Parameters.Add("?dbid", MySqlDbType.String);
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

		public override string[] GetTables()
		{
			MySqlConnection connection = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			List<string> tables = new List<string>();

			try
			{
				connection = new MySqlConnection(GetConnectionString());
				connection.Open();
				cmd = connection.CreateCommand();
				cmd.CommandText = "SHOW TABLES";
				reader = cmd.ExecuteReader();
				// The first column of SHOW TABLES holds the table name. The reader is closed
				// before the command and connection in the finally block.
				while (reader.Read())
				{
					tables.Add(reader.GetString(0));
				}
			}
			catch (MySqlException)
			{
				return null;
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
				}
				if (cmd != null)
				{
					cmd.Dispose();
				}
				if (connection != null)
				{
					connection.Close();
				}
			}

			return tables.ToArray();
		}

		public override string[] GetColumns(string table)
		{
			MySqlConnection connection = null;
			MySqlCommand cmd = null;
			MySqlDataReader reader = null;
			List<string> columns = new List<string>();

			try
			{

				connection = new MySqlConnection(GetConnectionString());
				connection.Open();
				cmd = connection.CreateCommand();
				// A null table falls back to the configured Table, and the name goes straight into
				// the statement text. The first column of each SHOW COLUMNS row is the column
				// name.
				cmd.CommandText = string.Format("SHOW COLUMNS FROM {0}", table ?? Table);
				reader = cmd.ExecuteReader();
				while (reader.Read())
				{
					columns.Add(reader.GetString(0));
				}
			}
			catch (MySqlException)
			{
				return null;
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
				}
				if (cmd != null)
				{
					cmd.Dispose();
				}
				if (connection != null)
				{
					connection.Close();
				}
			}
			return columns.ToArray();
		}

		private string GetConnectionString()
		{
			// pooling=false makes Close end the physical connection rather than return it to a
			// pool.
			return string.Format("server={0}; user id={1}; password={2}; database={3}; pooling=false", ServerAddress, UserId, Password, DatabaseName);
		}

		#endregion
	}
}
