/*
 * Implements the database connection for PostgreSQL through Npgsql, taking the server, user,
 * password and database name from the base class. Each operation builds a fresh unpooled
 * connection, runs one command with named parameters, and closes everything in finally blocks.
 * Enrolling and deleting raise the base class's change notification only after their statements
 * succeed. Table and column lookups read information_schema and return null when Npgsql reports an
 * error.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Neurotec;
using Npgsql;
using NpgsqlTypes;
using System.Data;

namespace Neurotec.Samples
{
   public class PostgresDatabaseConnection : DatabaseConnection
   {
      public PostgresDatabaseConnection() 
		  : base("Postgres")
      {
      }

      /// <summary>
      /// Only NpgsqlException becomes false. Any other exception type reaches the caller after
      /// finally has closed the connection.
      /// </summary>
      public override bool CheckConnection()
      {
         NpgsqlConnection connection = null;
         try
         {
            connection = new NpgsqlConnection(GetConnectionString());
            connection.Open();
            return true;
         }
         catch (NpgsqlException)
         {
            return false;
         }
         finally
         {
            if (connection != null) connection.Close();
         }
      }
      
      private string GetConnectionString()
      {
         // pooling=false makes every Open create a new server connection, which each method closes
         // itself.
         return string.Format("server={0}; user id={1}; password={2}; database={3}; pooling=false", ServerAddress, UserId, Password, DatabaseName);
      }

      public override void EnrollTemplate(string templateId, byte[] packetTemplate, Dictionary<string, string> additionalFields)
      {
         NpgsqlConnection connection = null;
         NpgsqlCommand command = null;
         try
         {
            connection = new NpgsqlConnection(GetConnectionString());
            connection.Open();
            command = connection.CreateCommand();
            command.Connection = connection;
            StringBuilder columnNames = new StringBuilder();
            StringBuilder parameterNames = new StringBuilder();
            int index = 0;
            // The i-th extra field gets the placeholder :additional{i}. For example, {A: x, B: y}
            // gives the columns ", A, B" and the placeholders ", :additional0, :additional1". The
            // second loop below rebuilds the same names from index 0 in the same enumeration
            // order, so each value binds to its own column.
            foreach (KeyValuePair<string, string> pair in additionalFields)
            {
               columnNames.AppendFormat(", {0}", pair.Key);
               parameterNames.AppendFormat(", :additional{0}", index);
               index++;
            }
            try
            {
               // The hash column gets a random integer from 0 to 65534 formatted straight into the
               // SQL text. Table and column names are also formatted in, so only the id, the
               // template and the extra values are bound as parameters.
               command.CommandText = string.Format("INSERT INTO {0} ({1}, {2}, {3}{4}) VALUES (:dbid, :template, {5}{6})",
                  Table, IdColumnName, TemplateColumnName, HashColumnName, columnNames, new Random().Next(65535), parameterNames);
               NpgsqlParameter parameter = command.Parameters.Add(":dbid", NpgsqlDbType.Text);
               parameter.Value = templateId;
               parameter = command.Parameters.Add(":template", NpgsqlDbType.Bytea);
               parameter.Value = packetTemplate;

               index = 0;
               foreach (KeyValuePair<string, string> pair in additionalFields)
               {
                  command.Parameters.AddWithValue(string.Format(":additional{0}", index), pair.Value);
                  index++;
               }

               command.ExecuteNonQuery();
					FireDatabaseChanged(new string[] { templateId });
				}
				catch (Exception ex)
				{
					// A failure after Open is wrapped here and again by the outer catch. Errors
					// while opening get only the outer wrapper.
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

      /// <summary>
      /// Raises the change event with just this id, and only after the delete has succeeded.
      /// </summary>
      public override void DeleteTemplate(string templateId)
      {
			DeleteTemplateInternal(templateId);
			FireDatabaseChanged(new string[] { templateId });
		}

		/// <summary>
		/// Every id opens its own connection. If one delete throws, the loop stops, earlier
		/// deletions remain, and no change event is raised.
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
			NpgsqlConnection connection = null;
			NpgsqlCommand command = null;
			try
			{
				connection = new NpgsqlConnection(GetConnectionString());
				connection.Open();
				command = connection.CreateCommand();
				command.Connection = connection;
				try
				{
					command.CommandText = string.Format("DELETE FROM {0} WHERE {1} = :dbid", Table, IdColumnName);
					NpgsqlParameter parameter = command.Parameters.Add("dbid", NpgsqlDbType.Text);
					parameter.Value = templateId;
					command.ExecuteNonQuery();
				}
				catch (Exception e)
				{
					throw (new Exception("Error while deleting from database.", e));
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
         NpgsqlConnection connection = null;
         NpgsqlCommand command = null;
         NpgsqlDataReader reader = null;
         List<string> tables = new List<string>();
         try
         {
            connection = new NpgsqlConnection(GetConnectionString());
            connection.Open();
            command = connection.CreateCommand();
            // Lists tables of the public schema only. In LIKE 'pg_%' the underscore matches any
            // single character, so every name made of "pg", one more character and anything after
            // is excluded.
            command.CommandText = "SELECT table_name FROM information_schema.tables " +
                                                                                " WHERE table_schema = 'public'" +
                                                                                " AND table_name NOT LIKE 'pg_%'";
            reader = command.ExecuteReader();            
            while (reader.Read())
            {
               tables.Add(reader.GetString(0));
            }
         }
         catch (NpgsqlException)
         {
            // Returning from catch still runs finally, which closes the reader, then the command,
            // then the connection.
            return null;
         }
         finally
         {
            if (reader != null) reader.Close();
            if (command != null) command.Dispose();
            if (connection != null) connection.Close();
         }
         // Reached only after a successful read, so an empty schema yields an empty array, not
         // null.
         return tables.ToArray();
      }

      public override string[] GetColumns(string table)
      {
         NpgsqlConnection connection = null;
         NpgsqlCommand command = null;
         NpgsqlDataReader reader = null;
         List<string> columns = new List<string>();
         try
         {
            connection = new NpgsqlConnection(GetConnectionString());
            connection.Open();
            command = connection.CreateCommand();
            // The filter is on table_name alone, so same-named tables in other schemas also add
            // their column names, which can repeat.
            command.CommandText = "SELECT column_name FROM information_schema.columns WHERE table_name = :tableName";
            command.Parameters.AddWithValue("tableName", table);
            reader = command.ExecuteReader();
            while (reader.Read())
            {
               columns.Add(reader.GetString(0));
            }
         }
         catch (NpgsqlException)
         {
            // Only NpgsqlException gives null; other exceptions propagate after cleanup.
            return null;
         }
         finally
         {
            if (reader != null) reader.Close();
            if (command != null) command.Dispose();
            if (connection != null) connection.Close();
         }
         return columns.ToArray();
      }
   }
}
