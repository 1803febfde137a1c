/*
 * Presents the matching server's own template store through the DatabaseConnection interface.
 * CheckConnection passes the stored server connection to ClusterClient, while enroll and delete
 * hand ids and templates to the ClusterClient singleton. Tables and columns are fixed lists, not
 * read from the server.
 */
using Neurotec.Cluster;
using System.Collections.Generic;

namespace Neurotec.Samples
{
	/// <summary>
	/// used to store and validate accelerator database connection info
	/// </summary>
	public class AcceleratorDatabaseConnection : DatabaseConnection
	{
		MatchingServerConnection _serverConn;

		public AcceleratorDatabaseConnection()
			: this(null)
		{ }

		public AcceleratorDatabaseConnection(MatchingServerConnection serverConn)
			: base("Accelerator")
		{
			_serverConn = serverConn;
		}

		public MatchingServerConnection ServerConnection
		{
			get { return _serverConn; }
			set { _serverConn = value; }
		}

		/// <summary>
		/// Returns false while no server connection has been assigned. Otherwise the result is
		/// whatever a nodes-info round trip through ClusterClient reports.
		/// </summary>
		public override bool CheckConnection()
		{
			ClusterClient client = ClusterClient.Instance;
			if (_serverConn == null)
			{
				return false;
			}
			return client.CheckServerConnection(_serverConn);
		}

		/// <summary>
		/// The insert goes through ClusterClient.Instance, which sends to the connection set by
		/// SetServerConnection, not to _serverConn.
		/// </summary>
		public override void EnrollTemplate(string templateId, byte[] packetTemplate, Dictionary<string, string> customFields)
		{
			ClusterClient client = ClusterClient.Instance;
			client.DatabaseInsert(new string[] { templateId }, new byte[][] { packetTemplate });
		}

		public override void DeleteTemplate(string templateId)
		{
			ClusterClient client = ClusterClient.Instance;
			client.DatabaseDelete(new string[] { templateId });
		}

		public override void DeleteTemplates(string[] templateIds)
		{
			ClusterClient client = ClusterClient.Instance;
			client.DatabaseDelete(templateIds);
		}

		public override string[] GetTables()
		{
			return new string[] { "usertbl" };
		}

		public override string[] GetColumns(string table)
		{
			return new string[] { "dbid", "hash_name", "template" };
		}
	}
}
