/*
 * Keeps one shared client that talks to a Neurotec cluster server. Control, status and template
 * insert/delete requests go to the admin port, and matching tasks go to the client port. Each
 * request opens a fresh Communication, sends one packet, and closes the connection again, and
 * every packet built or received here must be freed with DestroyPacket. SetServerConnection has to
 * be called before most members, because they read _serverConnection. A matching search is a
 * two-call sequence: StartMatchingTask gets a task id, and WaitMatchingTaskResult polls that id
 * until results are ready. DatabaseChanged events from every registered database connection are
 * forwarded to the server as id updates.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Neurotec.Cluster;
using System.Runtime.CompilerServices;

namespace Neurotec.Samples
{
	public class ClusterClient
	{
		/// <summary>
		/// Created eagerly. The constructor is private, so this is the only instance Instance ever
		/// returns.
		/// </summary>
		private static readonly ClusterClient _instance = new ClusterClient();

		#region Public fields

		/// <summary>
		/// Filled in stages. StartMatchingTask sets taskId and Running, then WaitMatchingTaskResult
		/// sets state, results and, on failure, msg.
		/// </summary>
		public class MatchingTask
		{
			public enum TaskState { Running, Finished, Error };

			public int taskId;
			public TaskState state;
			public ClusterResults[] results = null;
			public string msg;
		}

		#endregion
		#region Private fields

		/// <summary>
		/// Each poll that is not final sleeps 100 ms, so the wait runs at least 10000 × 100 ms ≈
		/// 16.7 minutes, plus round trips, before it times out.
		/// </summary>
		private const int WaitTaskMaxRetries = 10000;

		private MatchingServerConnection _serverConnection = null;
		private DatabaseConnection _dbConnection = null;

		private readonly List<DatabaseConnection> _availableDbConnections = new List<DatabaseConnection>();
		private readonly List<String> _customDataFields = new List<string>();

		/// <summary>
		/// Starts at -1 so the first report always goes out. It is never reset between tasks, so a
		/// new task's first report is dropped when it equals the last percent sent.
		/// </summary>
		private int _lastPercent = -1;
		private IdentificationProgressDelegate m_IdentificationProgressChanged;

		#endregion

		#region Public constructors and desctructor

		/// <summary>
		/// The order of registration here sets the order of GetAvailableDatabaseTypes. Each
		/// prototype forwards its DatabaseChanged event to OnDatabaseChanged.
		/// </summary>
		private ClusterClient()
		{
			_availableDbConnections.Add(new SQLiteDatabaseConnection(ServerType.NServer));
			_availableDbConnections.Add(new SQLiteDatabaseConnection(ServerType.NClusterServer));
			_availableDbConnections.Add(new MySqlDatabaseConnection());
			_availableDbConnections.Add(new MsSqlDatabaseConnection());
			_availableDbConnections.Add(new OracleDatabaseConnection());
			_availableDbConnections.Add(new PostgresDatabaseConnection());
			_availableDbConnections.Add(new OdbcDatabaseConnection());
			_availableDbConnections.Add(new AcceleratorDatabaseConnection());

			foreach (DatabaseConnection dbc in _availableDbConnections)
			{
				dbc.DatabaseChanged += new EventHandler<DatabaseConnection.DatabaseChangedArgs>(OnDatabaseChanged);
			}
		}

		#endregion

		#region Public static methods

		public static ClusterClient Instance
		{
			get
			{
				return _instance;
			}
		}

		#endregion

		#region Public fields

		/// <summary>
		/// A read-only wrapper over the live list, so callers see the changes SetDatabaseConnection
		/// makes later.
		/// </summary>
		public ICollection<String> CustomDataFields
		{
			get { return _customDataFields.AsReadOnly(); }
		}
		#endregion

		#region Public server specific methods

		/// <summary>
		/// Returns true only when a nodes-info request comes back with status Ok. Any exception,
		/// including a failed connection, yields false. Both packets are destroyed in finally
		/// whatever the outcome.
		/// </summary>
		public bool CheckServerConnection(MatchingServerConnection conn)
		{
			AdminPacket packet = null;
			AdminPacketReceived result = null;
			NodeInfo[] nodes;
			try
			{
				packet = AdminPacket.CreatePacket_NodesInfoRequest();
				result = SendReceivePacket(conn, packet);
				if (result != null)
				{
					ClusterStatusCode statusCode = result.GetNodesInfo(out nodes);

					if (statusCode == ClusterStatusCode.Ok)
					{
						return true;
					}
				}
			}
			catch
			{
				return false;
			}
			finally
			{
				if (result != null)
				{
					result.DestroyPacket();
					result = null;
				}
				if (packet != null)
				{
					packet.DestroyPacket();
					packet = null;
				}
			}
			return false;
		}

		/// <summary>
		/// Every later admin and client call reads this. Until it is set, those calls fail with a
		/// NullReferenceException.
		/// </summary>
		public void SetServerConnection(MatchingServerConnection conn)
		{
			_serverConnection = conn;
		}

		public string ServerAddress
		{
			get
			{
				return _serverConnection.Address;
			}
		}
		#endregion

		#region Public database specific methods

		public String[] GetAvailableDatabaseTypes()
		{
			string[] connectionTypes = new string[_availableDbConnections.Count];
			for (int i = 0; i < connectionTypes.Length; i++)
			{
				connectionTypes[i] = _availableDbConnections[i].Name;
			}

			return connectionTypes;
		}

		/// <summary>
		/// Returns a clone of the first prototype with a matching Name, unlike
		/// GetDefaultDatabaseConnection, which hands back the registered instance. Returns null
		/// when nothing matches.
		/// </summary>
		public DatabaseConnection StartDatabaseConnection(String connectionType)
		{
			foreach (DatabaseConnection dbc in _availableDbConnections)
			{
				if (dbc.Name == connectionType)
				{
					return (DatabaseConnection)dbc.Clone();
				}
			}

			return null;
		}

		public DatabaseConnection GetDefaultDatabaseConnection(string connectionType)
		{
			foreach (DatabaseConnection dbc in _availableDbConnections)
			{
				if (dbc.Name == connectionType)
				{
					return dbc;
				}
			}

			return null;
		}

		/// <summary>
		/// Custom fields are the table's columns minus the id, template and hash columns. For
		/// example, columns {id, tpl, hash, city} with those three as the special names leave
		/// ["city"]. The list is cleared first, so a null connection or a failed column read leaves
		/// it empty.
		/// </summary>
		public void SetDatabaseConnection(DatabaseConnection dbConnection)
		{
			_customDataFields.Clear();
			_dbConnection = dbConnection;

			if (_dbConnection != null)
			{
				try
				{
					String[] existingColumns = _dbConnection.GetColumns(_dbConnection.Table);

					foreach (String existingColumn in existingColumns)
					{
						if (existingColumn != _dbConnection.IdColumnName &&
							existingColumn != _dbConnection.TemplateColumnName &&
							existingColumn != _dbConnection.HashColumnName)
						{
							_customDataFields.Add(existingColumn);
						}
					}
				}
				catch
				{
					// column names were not refreshed
				}
			}
		}

		/// <summary>
		/// A null customFields becomes an empty dictionary, so implementations never receive null.
		/// Any failure is rethrown with ex.ToString(), which includes the stack trace, but the
		/// original exception is not kept as inner.
		/// </summary>
		public void EnrollTemplate(string templateId, byte[] packetTemplate, Dictionary<String, String> customFields)
		{
			try
			{
				if (customFields == null)
				{
					customFields = new Dictionary<string, string>();
				}

				_dbConnection.EnrollTemplate(templateId, packetTemplate, customFields);
			}
			catch (Exception ex)
			{
				throw new System.Exception("Person enrollment was not completed.\r\nReason: " + ex.ToString());
			}
		}

		public void DeleteTemplate(string[] ids)
		{
			try
			{
				_dbConnection.DeleteTemplates(ids);
			}
			catch (Exception ex)
			{
				throw new System.Exception("There was an error deleting templates.\r\nReason: " + ex.Message);
			}
		}

		/// <summary>
		/// Sends the changed ids to the admin port as an UpdateDatabaseIDs packet. A non-Ok send,
		/// or any other error, is rethrown with the cause as inner exception, so it reaches whoever
		/// raised DatabaseChanged. The packet and connection are released in finally.
		/// </summary>
		private void OnDatabaseChanged(object sender, DatabaseConnection.DatabaseChangedArgs args)
		{
			Communication conn = null;
			AdminPacket packet = null;
			try
			{
				packet = AdminPacket.CreatePacket_UpdateDatabaseIDs(args.Ids);
				ClusterStatusCode statusCode = ClusterStatusCode.Ok;
				conn = new Communication(_serverConnection.Address, _serverConnection.AdminPort);
				statusCode = conn.SendPacket(packet);
				if (statusCode != ClusterStatusCode.Ok)
				{
					throw new Exception(String.Format("Error occured while sending update to server.\nError: {0}", statusCode));
				}
			}
			catch (Exception ex)
			{
				throw new System.Exception("Person enrollment was not completed.", ex);
			}
			finally
			{
				if (packet != null)
				{
					packet.DestroyPacket();
					packet = null;
				}
				if (conn != null)
				{
					conn.Close();
					conn = null;
				}
			}
		}

		#endregion

		#region Public matching task specific methods

		/// <summary>
		/// Sends the task on the client port and destroys the request once it has been sent. It
		/// then reads the task id, where -1 means the cluster refused the task. Every failure is
		/// rethrown with only its message prefixed, and the connection is closed in finally.
		/// </summary>
		public MatchingTask StartMatchingTask(byte[] template,
			String query,
			ClusterTaskMode taskMode,
			MatchingParameters matchingParams,
			int resultsLimit)
		{
			ClientPacket packet = ClientPacket.CreateTask(taskMode, template, query, matchingParams, resultsLimit);
			Communication conn = null;

			try
			{
				try
				{
					conn = new Communication(_serverConnection.Address, _serverConnection.ClientPort);
				}
				catch
				{
					throw new Exception("Could not connect to server. Please check if server is running and is configured properly.");
				}

				ClientPacketReceived result;
				ClusterStatusCode statusCode = conn.SendReceivePacket(packet, out result);
				packet.DestroyPacket();
				if (statusCode != ClusterStatusCode.Ok)
				{
					throw new Exception(String.Format("Error while communicating with server." + System.Environment.NewLine + 	"Result: {0}", statusCode));
				}
				int taskId;
				statusCode = result.GetTaskID(out taskId);
				result.DestroyPacket();
				if (statusCode == ClusterStatusCode.Ok)
				{
					if (taskId != -1)
					{
						MatchingTask task = new MatchingTask();
						task.taskId = taskId;
						task.state = MatchingTask.TaskState.Running;
						task.results = null;
						return task;
					}
					else
					{
						throw new Exception("Cluster refused task.");
					}
				}
				else
				{
					throw new Exception(String.Format("Unable to get task ID. Result: {0}.", statusCode));
				}
			}
			catch (Exception ex)
			{
				throw new Exception("Error while sending matching task.\n" + ex.Message);
			}
			finally
			{
				if (conn != null)
				{
					conn.Close();
					conn = null;
				}
			}
		}
		/// <summary>
		/// Synchronized accessors lock on this instance, so subscribers can be added or removed
		/// from any thread.
		/// </summary>
		public event IdentificationProgressDelegate IdentificationProgressChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				m_IdentificationProgressChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				m_IdentificationProgressChanged -= value;
			}
		}

		/// <summary>
		/// Raises only when the percent differs from the last one reported. Polls returning 40, 40
		/// and 55 raise two events, not three.
		/// </summary>
		protected void OnIdentificationprogressChanged(int percents, int templatesFound)
		{
			if (m_IdentificationProgressChanged != null)
			{
				if (_lastPercent != percents)
				{
					m_IdentificationProgressChanged(percents, templatesFound);
					_lastPercent = percents;
				}
			}
		}

		/// <summary>
		/// Reuses one client-port connection for every poll of this task. It returns templatesFound
		/// on success and -1 on server failure, timeout or any error, recording the reason in
		/// matchingTask. It throws only when the initial connection fails.
		/// </summary>
		public int WaitMatchingTaskResult(MatchingTask matchingTask)
		{
			int progress = 0;
			int templatesFound = 0;
			Communication conn = null;
			int retries = 0;

			try
			{
				conn = new Communication(_serverConnection.Address, _serverConnection.ClientPort);
			}
			catch
			{
				throw new Exception("Could not connect to server. Please check if server is running and is configured properly.");
			}

			try
			{
				do
				{
					ClientPacket progressRequestPacket = ClientPacket.CreateProgressRequest(matchingTask.taskId);
					ClientPacketReceived progressRequestPacketReceived = null;
					ClusterStatusCode statusCode = conn.SendReceivePacket(progressRequestPacket, out progressRequestPacketReceived);
					progressRequestPacket.DestroyPacket();
					CheckClusterStatusCode(statusCode);
					statusCode = progressRequestPacketReceived.GetTaskProgress(out progress, out templatesFound);
					progressRequestPacketReceived.DestroyPacket();
					CheckClusterStatusCode(statusCode);
					// A negative progress value is the server's failure signal. Values below 100
					// are reported and polled again after 100 ms, and 100 is never sent to
					// subscribers.
					if (progress < 0)
					{
						matchingTask.state = MatchingTask.TaskState.Error;
						matchingTask.msg = "Server failed to process task.";
						return -1;
					}
					else if (progress != 100)
					{
						OnIdentificationprogressChanged(progress, templatesFound);
						Thread.Sleep(100);
					}
					retries++;
				} while (progress != 100 && retries < WaitTaskMaxRetries);

				// Reached only when the retry cap ran out first. The exception is caught below and
				// becomes Error state with -1.
				if (progress != 100)
				{
					throw new Exception("Failed to get task results: Timeout");
				}

				// get result
				ClientPacket resultPacket = ClientPacket.CreateResultRequest(matchingTask.taskId, 1, templatesFound);
				ClientPacketReceived resultPacketReceived = null;
				ClusterStatusCode clusterStatusCode = conn.SendReceivePacket(resultPacket, out resultPacketReceived);
				resultPacket.DestroyPacket();
				CheckClusterStatusCode(clusterStatusCode);
				string errorString = "";
				clusterStatusCode = resultPacketReceived.GetResultsErrorString(out errorString);
				// An Ok status with a non-empty error string means the server produced a message
				// instead of results, and that message becomes the exception text.
				if ((clusterStatusCode == ClusterStatusCode.Ok) && (errorString != ""))
				{
					resultPacketReceived.DestroyPacket();
					throw new Exception(errorString);
				}
				clusterStatusCode = resultPacketReceived.GetResults(out matchingTask.results);
				resultPacketReceived.DestroyPacket();
				CheckClusterStatusCode(clusterStatusCode);
				// Asks the server to drop the results it cached for this task now that they have
				// been read. The send status is not checked.
				ClientPacket deleteRequest = ClientPacket.CreateResultDelete(matchingTask.taskId);
				conn.SendPacket(deleteRequest);
				deleteRequest.DestroyPacket();
				matchingTask.state = MatchingTask.TaskState.Finished;
				return templatesFound;
			}
			catch (System.Exception ex)
			{
				matchingTask.state = MatchingTask.TaskState.Error;
				matchingTask.msg = ex.Message;
				return -1;
			}
			finally
			{
				if (conn != null)
				{
					conn.Close();
					conn = null;
				}
			}
		}

		#endregion

		#region Public cluster specific methods

		/// <summary>
		/// Like the other control commands, this builds a packet and hands it to SendPacket, which
		/// destroys it.
		/// </summary>
		public void StartServer()
		{
			AdminPacket packet = AdminPacket.CreatePacket_ServerStart();
			SendPacket(_serverConnection, packet);
		}

		public void StopServer()
		{
			AdminPacket packet = AdminPacket.CreatePacket_NodeStop(0);
			SendPacket(_serverConnection, packet);
		}

		public void StopNode(int nodeId)
		{
			AdminPacket packet = AdminPacket.CreatePacket_NodeStop(nodeId);
			SendPacket(_serverConnection, packet);
		}

		public void KillServer()
		{
			AdminPacket packet = AdminPacket.CreatePacket_ServerKill();
			SendPacket(_serverConnection, packet);
		}

		public void KillNode(int nodeId)
		{
			AdminPacket packet = AdminPacket.CreatePacket_NodeKill(nodeId);
			SendPacket(_serverConnection, packet);
		}

		/// <summary>
		/// SendReceivePacket throws rather than return null, so an unreachable server raises an
		/// exception here instead of giving an empty array.
		/// </summary>
		public int[] GetRunningNodeList()
		{
			NodeInfo[] nodes;
			AdminPacket packet = null;
			AdminPacketReceived result = null;

			packet = AdminPacket.CreatePacket_NodesInfoRequest();
			result = SendReceivePacket(_serverConnection, packet);
			List<int> idsOfRunningNodes = new List<int>();

			if (result != null)
			{
				ClusterStatusCode statusCode = result.GetNodesInfo(out nodes);
				result.DestroyPacket();
				CheckClusterStatusCode(statusCode);

				foreach (NodeInfo node in nodes)
				{
					idsOfRunningNodes.Add(node.id);
				}
			}

			packet.DestroyPacket();
			return idsOfRunningNodes.ToArray();
		}

		public void FlushDatabase()
		{
			AdminPacket packet = AdminPacket.CreatePacket_DatabaseFlush();
			SendPacket(_serverConnection, packet);
		}

		public void UpdateDatabase()
		{
			AdminPacket packet = AdminPacket.CreatePacket_DatabaseUpdate();
			SendPacket(_serverConnection, packet);
		}

		public void UpdateSelectedIds(String[] ids)
		{
			AdminPacket packet = AdminPacket.CreatePacket_UpdateDatabaseIDs(ids);
			SendPacket(_serverConnection, packet);
		}

		/// <summary>
		/// Both packets are destroyed before the status check, so nothing leaks when the check
		/// throws. The four info getters below follow the same order.
		/// </summary>
		public ClusterServerStatus GetServerInfo()
		{
			AdminPacket packet = AdminPacket.CreatePacket_ServerInfoRequest();
			AdminPacketReceived result = SendReceivePacket(_serverConnection, packet);
			ClusterServerStatus status;
			ClusterStatusCode statusCode = result.GetServerInfo(out status);
			result.DestroyPacket();
			packet.DestroyPacket();
			CheckClusterStatusCode(statusCode);
			return status;
		}
		public NodeInfo[] GetNodesInfo()
		{
			AdminPacket packet = AdminPacket.CreatePacket_NodesInfoRequest();
			AdminPacketReceived result = SendReceivePacket(_serverConnection, packet);
			NodeInfo[] nodes;
			ClusterStatusCode statusCode = result.GetNodesInfo(out nodes);
			result.DestroyPacket();
			packet.DestroyPacket();
			CheckClusterStatusCode(statusCode);
			return nodes;
		}
		public int[] GetResultsInfo()
		{
			AdminPacket packet = AdminPacket.CreatePacket_ResultsInfoRequest();
			AdminPacketReceived result = SendReceivePacket(_serverConnection, packet);
			int[] cachedTaskIDs;
			ClusterStatusCode statusCode = result.GetResults(out cachedTaskIDs);
			result.DestroyPacket();
			packet.DestroyPacket();
			CheckClusterStatusCode(statusCode);
			return cachedTaskIDs;
		}
		public TaskInfo[] GetTasksInfo()
		{
			AdminPacket packet = AdminPacket.CreatePacket_TasksInfoRequest();
			AdminPacketReceived result = SendReceivePacket(_serverConnection, packet);
			TaskInfo[] tasks;
			ClusterStatusCode statusCode = result.GetTasksInfo(out tasks);
			result.DestroyPacket();
			packet.DestroyPacket();
			CheckClusterStatusCode(statusCode);
			return tasks;
		}
		public TaskShortInfo[] GetShortTasksInfo()
		{
			AdminPacket packet = AdminPacket.CreatePacket_TasksShortInfoRequest();
			AdminPacketReceived result = SendReceivePacket(_serverConnection, packet);
			TaskShortInfo[] tasks;
			ClusterStatusCode statusCode = result.GetTasksShortInfo(out tasks);
			result.DestroyPacket();
			packet.DestroyPacket();
			CheckClusterStatusCode(statusCode);
			return tasks;
		}
		/// <summary>
		/// Submits the insert, reads its task id, then polls the task every 100 ms while the server
		/// reports Working, with no retry cap. Success ends the loop normally. NotReady, Error,
		/// PartialSuccess and any unknown result throw SampleException. Per-poll packets are freed
		/// in the inner finally, and the submit packets in the outer one.
		/// </summary>
		public void DatabaseInsert(String[] ids, byte[][] templates)
		{
			string errorString;
			ClusterInsertDeleteStatus status;
			string statusError;
			AdminPacket packet = null;
			AdminPacketReceived result = null;
			try
			{
				packet = AdminPacket.CreatePacket_InsertTemplates(ids, templates);
				result = SendReceivePacket(_serverConnection, packet);
				int taskId;
				ClusterStatusCode statusCode = result.GetInsertTaskId(out taskId);
				CheckClusterStatusCode(statusCode);
				// check results while task is running:
				ClusterInsertDeleteResult taskResult = ClusterInsertDeleteResult.Working;
				do
				{
					AdminPacket statusPacket = null;
					AdminPacketReceived statusResult = null;
					try
					{
						statusPacket = AdminPacket.CreatePacket_InsertRequest(taskId);
						statusResult = SendReceivePacket(_serverConnection, statusPacket);
						statusCode = statusResult.GetInsertTaskResult(out taskResult);
						CheckClusterStatusCode(statusCode);
						switch (taskResult)
						{
							case ClusterInsertDeleteResult.NotReady:
								throw new SampleException(String.Format("Failed to complete insert task as server is not yet ready"));
							case ClusterInsertDeleteResult.Working:
								Thread.Sleep(100);
								break;
							case ClusterInsertDeleteResult.Success:
								break;
							case ClusterInsertDeleteResult.Error:
								// Only the error at index 0 is read, and an empty one is shown as
								// "N / A".
								statusResult.GetInsertTaskError(0, out errorString);
								if (errorString == "") errorString = "N / A";
								throw new SampleException(String.Format("Failed to complete insert task. Reason: {0}", errorString));
							// Walks ids by index, assuming the server's per-template statuses line
							// up with the ids sent. It lists each template that did not succeed,
							// using the status name when the server gives no error text.
							case ClusterInsertDeleteResult.PartialSuccess:
								StringBuilder partialSuccessBuilder = new StringBuilder();
								partialSuccessBuilder.AppendLine("Failed to insert some of the templates:");
								for (int i = 0; i < ids.Length; i++)
								{
									statusCode = statusResult.GetInsertTaskStatus(i, out status);
									CheckClusterStatusCode(statusCode);
									if (status != ClusterInsertDeleteStatus.Success)
									{
										statusCode = statusResult.GetInsertTaskError(i, out statusError);
										CheckClusterStatusCode(statusCode);
										if (String.IsNullOrEmpty(statusError))
										{
											statusError = status.ToString();
										}
										partialSuccessBuilder.AppendFormat("{0}: {1}", ids[i], statusError);
									}
								}
								throw new SampleException(partialSuccessBuilder.ToString());
							default:
								throw new SampleException(String.Format("Error! Unknow status: {0}", taskResult));
						}
					}
					finally
					{
						if (statusResult != null)
						{
							statusResult.DestroyPacket();
							statusResult = null;
						}
						if (statusPacket != null)
						{
							statusPacket.DestroyPacket();
							statusPacket = null;
						}
					}
				} while (taskResult == ClusterInsertDeleteResult.Working);
			}
			finally
			{
				if (result != null)
				{
					result.DestroyPacket();
					result = null;
				}
				if (packet != null)
				{
					packet.DestroyPacket();
					packet = null;
				}
			}
		}
		/// <summary>
		/// Same polling scheme as DatabaseInsert, but only Error and PartialSuccess throw.
		/// NotReady, Success and any other value fall to default and end the loop, because the loop
		/// continues only on Working.
		/// </summary>
		public void DatabaseDelete(String[] ids)
		{
			AdminPacket packet = null;
			AdminPacketReceived result = null;
			try
			{
				packet = AdminPacket.CreatePacket_DeleteTemplates(ids);
				result = SendReceivePacket(_serverConnection, packet);
				int taskId;
				ClusterStatusCode statusCode = result.GetDeleteTaskId(out taskId);
				CheckClusterStatusCode(statusCode);
				// check results while task is running:
				ClusterInsertDeleteResult taskResult = ClusterInsertDeleteResult.Error;
				do
				{
					AdminPacket statusPacket = null;
					AdminPacketReceived statusResult = null;
					try
					{
						statusPacket = AdminPacket.CreatePacket_DeleteRequest(taskId);
						statusResult = SendReceivePacket(_serverConnection, statusPacket);
						statusCode = statusResult.GetDeleteTaskResult(out taskResult);
						CheckClusterStatusCode(statusCode);
						switch (taskResult)
						{
							case ClusterInsertDeleteResult.Working:
								Thread.Sleep(100);
								break;
							case ClusterInsertDeleteResult.Error:
								throw new SampleException("Failed to complete delete task.");
							case ClusterInsertDeleteResult.PartialSuccess:
								StringBuilder partialSuccessBuilder = new StringBuilder();
								partialSuccessBuilder.AppendLine("Failed to delete some of the templates:");
								ClusterInsertDeleteStatus status;
								for (int i = 0; i < ids.Length; i++)
								{
									statusCode = statusResult.GetDeleteTaskStatus(i, out status);
									CheckClusterStatusCode(statusCode);
									if (status != ClusterInsertDeleteStatus.Success)
									{
										string statusError;
										statusCode = statusResult.GetDeleteTaskError(i, out statusError);
										CheckClusterStatusCode(statusCode);
										if (statusError == null || statusError.Length == 0)
										{
											statusError = status.ToString();
										}
										partialSuccessBuilder.AppendFormat("{0}: {1}", ids[i], statusError);
									}
								}
								throw new SampleException(partialSuccessBuilder.ToString());
							default:
								break;
						}
					}
					finally
					{
						if (statusResult != null)
						{
							statusResult.DestroyPacket();
							statusResult = null;
						}
						if (statusPacket != null)
						{
							statusPacket.DestroyPacket();
							statusPacket = null;
						}
					}
				} while (taskResult == ClusterInsertDeleteResult.Working);
			}
			finally
			{
				if (result != null)
				{
					result.DestroyPacket();
					result = null;
				}
				if (packet != null)
				{
					packet.DestroyPacket();
					packet = null;
				}
			}
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Opens a new admin-port connection for this single exchange and closes it in finally. It
		/// throws on a non-Ok status or a null reply. The caller keeps ownership of both packets
		/// and must destroy them.
		/// </summary>
		private AdminPacketReceived SendReceivePacket(MatchingServerConnection conn, AdminPacket packet)
		{
			Communication comm = null;
			try
			{
				comm = new Communication(conn.Address, conn.AdminPort);
				AdminPacketReceived result;
				ClusterStatusCode statusCode = comm.SendReceivePacket(packet, out result);
				CheckClusterStatusCode(statusCode);
				if (result == null)
				{
					throw new System.Exception("Failed to receive result from server.");
				}
				return result;
			}
			finally
			{
				if (comm != null)
				{
					comm.Close();
				}
			}
		}

		/// <summary>
		/// The packet is destroyed in finally even when sending fails, so callers must not use or
		/// destroy it afterwards.
		/// </summary>
		private void SendPacket(MatchingServerConnection conn, AdminPacket packet)
		{
			Communication comm = null;
			ClusterStatusCode statusCode = ClusterStatusCode.Ok;
			try
			{
				comm = new Communication(conn.Address, conn.AdminPort);
				statusCode = comm.SendPacket(packet);
				CheckClusterStatusCode(statusCode);
			}
			finally
			{
				packet.DestroyPacket();
				if (comm != null)
				{
					comm.Close();
					comm = null;
				}
			}
		}

		/// <summary>
		/// Turns any non-Ok code into a plain Exception named after the code, which is how most
		/// methods here abort.
		/// </summary>
		private void CheckClusterStatusCode(ClusterStatusCode clusterStatusCode)
		{
			if (clusterStatusCode != ClusterStatusCode.Ok)
			{
				throw new System.Exception("Cluster error: " + clusterStatusCode.ToString());
			}
		}
		#endregion
	}
}
