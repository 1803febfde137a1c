/*
 * Abstract base for a template database connection. Subclasses implement the connection check,
 * enrolling, deleting and listing of tables and columns. This class holds the server, login, table
 * and column settings and raises DatabaseChanged. Subclasses call FireDatabaseChanged with the
 * affected ids after they change data. Clone returns a MemberwiseClone copy, which shares the same
 * setting strings and the event's current subscribers.
 */
using System;
using System.Collections.Generic;

namespace Neurotec.Samples
{
	public abstract class DatabaseConnection : ICloneable
	{
		public class DatabaseChangedArgs : EventArgs
		{
			private string[] _ids;
			public DatabaseChangedArgs(string[] ids)
			{
				_ids = ids;
			}
			public string[] Ids
			{
				get
				{
					return _ids;
				}
				set
				{
					_ids = value;
				}
			}
		}

        /// <summary>
        /// Set only by the constructor; Name has no setter, so it stays fixed for the object's life
        /// and carries over to clones.
        /// </summary>
        private readonly string _name;
		private string _serverAddress;
		private string _databaseName;
		private string _userId;
		private string _password;
		private string _table;
		private string _idColumnName;
		private string _templateColumnName;
		private string _hashColumnName;

		public abstract bool CheckConnection();
		public abstract void EnrollTemplate(string templateId, byte[] packetTemplate, Dictionary<string, string> additionalFields);
        public abstract void DeleteTemplate(string templateId);
		/// <summary>
		/// The default deletes ids one by one through DeleteTemplate, so a subclass only has to
		/// override this to delete them as a batch. An empty array does nothing, and a null one
		/// throws at the foreach.
		/// </summary>
		public virtual void DeleteTemplates(string[] templateIds)
		{
			foreach (string id in templateIds)
			{
				DeleteTemplate(id);
			}
		}

		/// <summary>
		/// Returns null for every name unless a subclass overrides it, so callers must handle a
		/// missing value.
		/// </summary>
		public virtual string GetConfigValue(string configName)
		{
			return null;
		}

		public abstract string[] GetTables();
		public abstract string[] GetColumns(string table);

		public string Name
		{
			get
			{
				return _name;
			}
		}
		public string ServerAddress
		{
			get
			{
				return _serverAddress;
			}
			set
			{
				_serverAddress = value;
			}
		}
		public string DatabaseName
		{
			get
			{
				return _databaseName;
			}
			set
			{
				_databaseName = value;
			}
		}
		public string UserId
		{
			get
			{
				return _userId;
			}
			set
			{
				_userId = value;
			}
		}
		public string Password
		{
			get
			{
				return _password;
			}
			set
			{
				_password = value;
			}
		}
		public string Table
		{
			get
			{
				return _table;
			}
			set
			{
				_table = value;
			}
		}
		public string IdColumnName
		{
			get
			{
				return _idColumnName;
			}
			set
			{
				_idColumnName = value;
			}
		}
		public string TemplateColumnName
		{
			get
			{
				return _templateColumnName;
			}
			set
			{
				_templateColumnName = value;
			}
		}
		public string HashColumnName
		{
			get
			{
				return _hashColumnName;
			}
			set
			{
				_hashColumnName = value;
			}
		}
		public event EventHandler<DatabaseChangedArgs> DatabaseChanged;
		protected void FireDatabaseChanged(string[] ids)
		{
			// When nothing is subscribed, the call does nothing; otherwise each handler gets this
			// connection and the id array as passed.
			if (DatabaseChanged != null)
			{
				DatabaseChanged(this, new DatabaseChangedArgs(ids));
			}
		}

		protected DatabaseConnection(string name)
		{
			_name = name;
		}

		#region ICloneable Members

		/// <summary>
		/// MemberwiseClone makes a shallow copy: fields are copied, but any objects they refer to
		/// are not.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}
		#endregion

	}
}
