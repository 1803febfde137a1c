// Stand-in for the cluster matching server (see README, "Stand-ins"): keeps the templates in memory (loaded from
// the usertbl of a SQLite database file when one is given), runs matching tasks with the stand-in matcher, and
// inserts and deletes templates. It has one node (id 1); stopping or killing it stops the matching, and a kill
// also fails the tasks still running.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Text;
using System.Threading;
using Neurotec.Biometrics;
using Neurotec.Cluster;
using Neurotec.IO;

namespace MatchingServer
{
	internal class Server
	{
		private const int NodeId = 1;

		private class MatchTask
		{
			public int Id;
			public int Kills;
			public int Progress;
			public int Found;
			public List<ClusterResults> Results;
		}

		private class StoreTask
		{
			public ClusterInsertDeleteStatus[] Statuses;
			public string[] Errors;
		}

		private readonly object _lock = new object();
		private readonly string _databaseFile;
		private readonly Dictionary<string, byte[]> _templates = new Dictionary<string, byte[]>();
		// node_tbl (node_id, dbid) of the templates in memory, which the tasks' queries select from.
		private readonly SQLiteConnection _nodeTable = new SQLiteConnection("Data Source=:memory:");
		private readonly Dictionary<int, MatchTask> _tasks = new Dictionary<int, MatchTask>();
		private readonly Dictionary<int, StoreTask> _storeTasks = new Dictionary<int, StoreTask>();
		private int _nextTaskId = 1;
		private bool _running = true;
		private int _kills;

		public Server(string databaseFile)
		{
			_databaseFile = databaseFile;
			_nodeTable.Open();
			Execute(_nodeTable, "CREATE TABLE node_tbl (node_id INTEGER NOT NULL, dbid TEXT NOT NULL)");
			Load(null);
		}

		public int TemplateCount
		{
			get { lock (_lock) return _templates.Count; }
		}

		public ClusterStatusCode HandleClient(PacketKind kind, BinaryReader r, BinaryWriter w)
		{
			MatchTask task;
			switch (kind)
			{
				case PacketKind.Task:
					w.Write(StartTask((ClusterTaskMode)r.ReadInt32(), Wire.ReadBytes(r), r.ReadString(), MatchingParameters.Read(r), r.ReadInt32()));
					return ClusterStatusCode.Ok;
				case PacketKind.ProgressRequest:
					lock (_lock)
					{
						if (!_tasks.TryGetValue(r.ReadInt32(), out task)) return ClusterStatusCode.UnknownTask;
						w.Write(task.Progress);
						w.Write(task.Found);
					}
					return ClusterStatusCode.Ok;
				case PacketKind.ResultRequest:
					lock (_lock)
					{
						if (!_tasks.TryGetValue(r.ReadInt32(), out task)) return ClusterStatusCode.UnknownTask;
						int first = Math.Max(r.ReadInt32(), 1) - 1;
						int count = Math.Max(Math.Min(r.ReadInt32(), task.Results == null ? 0 : task.Results.Count - first), 0);
						w.Write(task.Results == null ? "The task has not finished." : "");
						w.Write(count);
						for (int i = first; i < first + count; i++)
						{
							w.Write(task.Results[i].id);
							w.Write(task.Results[i].similarity);
							Wire.WriteBytes(w, task.Results[i].md);
						}
					}
					return ClusterStatusCode.Ok;
				case PacketKind.ResultDelete:
					lock (_lock) return _tasks.Remove(r.ReadInt32()) ? ClusterStatusCode.Ok : ClusterStatusCode.UnknownTask;
				default:
					return ClusterStatusCode.InvalidPacket;
			}
		}

		public ClusterStatusCode HandleAdmin(PacketKind kind, BinaryReader r, BinaryWriter w)
		{
			Console.WriteLine("admin: {0}", kind);
			int nodeId;
			lock (_lock)
			{
				switch (kind)
				{
					case PacketKind.NodesInfoRequest:
						w.Write(_running ? 1 : 0);
						if (_running) w.Write(NodeId);
						return ClusterStatusCode.Ok;
					case PacketKind.ServerInfoRequest:
						w.Write(_running);
						w.Write(_templates.Count);
						return ClusterStatusCode.Ok;
					case PacketKind.ResultsInfoRequest:
					case PacketKind.TasksInfoRequest:
					case PacketKind.TasksShortInfoRequest:
						List<MatchTask> tasks = new List<MatchTask>(_tasks.Values);
						if (kind == PacketKind.ResultsInfoRequest) tasks.RemoveAll(t => t.Results == null);
						w.Write(tasks.Count);
						foreach (MatchTask task in tasks)
						{
							w.Write(task.Id);
							if (kind != PacketKind.TasksInfoRequest) continue;
							w.Write(task.Progress);
							w.Write(task.Found);
						}
						return ClusterStatusCode.Ok;
					case PacketKind.InsertTemplates:
						string[] ids = Wire.ReadStrings(r);
						byte[][] templates = new byte[ids.Length][];
						for (int i = 0; i < ids.Length; i++) templates[i] = Wire.ReadBytes(r);
						w.Write(Insert(ids, templates));
						return ClusterStatusCode.Ok;
					case PacketKind.DeleteTemplates:
						w.Write(Delete(Wire.ReadStrings(r)));
						return ClusterStatusCode.Ok;
					case PacketKind.InsertRequest:
					case PacketKind.DeleteRequest:
						StoreTask storeTask;
						if (!_storeTasks.TryGetValue(r.ReadInt32(), out storeTask)) return ClusterStatusCode.UnknownTask;
						int failed = Array.FindAll(storeTask.Statuses, s => s != ClusterInsertDeleteStatus.Success).Length;
						w.Write((int)(failed == 0 ? ClusterInsertDeleteResult.Success
							: failed == storeTask.Statuses.Length ? ClusterInsertDeleteResult.Error : ClusterInsertDeleteResult.PartialSuccess));
						w.Write(storeTask.Statuses.Length);
						for (int i = 0; i < storeTask.Statuses.Length; i++)
						{
							w.Write((int)storeTask.Statuses[i]);
							w.Write(storeTask.Errors[i] ?? "");
						}
						return ClusterStatusCode.Ok;
					case PacketKind.UpdateDatabaseIDs:
					case PacketKind.DatabaseUpdate:
						try
						{
							Load(kind == PacketKind.DatabaseUpdate ? null : Wire.ReadStrings(r));
						}
						catch (SQLiteException ex)
						{
							Console.WriteLine("Could not load the database: {0}", ex.Message);
							return ClusterStatusCode.DatabaseError;
						}
						return ClusterStatusCode.Ok;
					case PacketKind.DatabaseFlush:
						_templates.Clear();
						return ClusterStatusCode.Ok;
					case PacketKind.ServerStart:
						_running = true;
						return ClusterStatusCode.Ok;
					case PacketKind.NodeStop:
						nodeId = r.ReadInt32();
						if (nodeId != 0 && nodeId != NodeId) return ClusterStatusCode.UnknownNode;
						_running = false;
						return ClusterStatusCode.Ok;
					case PacketKind.NodeKill:
					case PacketKind.ServerKill:
						if (kind == PacketKind.NodeKill && r.ReadInt32() != NodeId) return ClusterStatusCode.UnknownNode;
						_running = false;
						_kills++;
						return ClusterStatusCode.Ok;
					default:
						return ClusterStatusCode.InvalidPacket;
				}
			}
		}

		// The task id, or -1 when the task is refused: the node is stopped or the query cannot be run.
		private int StartTask(ClusterTaskMode mode, byte[] template, string query, MatchingParameters parameters, int limit)
		{
			MatchTask task;
			List<string> candidates;
			lock (_lock)
			{
				if (!_running) return -1;
				try
				{
					candidates = Select(query);
				}
				catch (Exception ex)
				{
					Console.WriteLine("Task refused: {0}", ex.Message);
					return -1;
				}
				task = new MatchTask { Id = _nextTaskId++, Kills = _kills };
				_tasks.Add(task.Id, task);
			}
			Console.WriteLine("client: task {0} ({1}, {2} candidates, limit {3})", task.Id, mode, candidates.Count, limit);
			ThreadPool.QueueUserWorkItem(state => Run(task, mode, template, candidates, parameters, limit));
			return task.Id;
		}

		private List<string> Select(string query)
		{
			Execute(_nodeTable, "DELETE FROM node_tbl");
			using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO node_tbl (node_id, dbid) VALUES (@node_id, @dbid)", _nodeTable))
			{
				cmd.Parameters.AddWithValue("@node_id", NodeId);
				SQLiteParameter dbid = cmd.Parameters.Add("@dbid", DbType.String);
				foreach (string id in _templates.Keys)
				{
					dbid.Value = id;
					cmd.ExecuteNonQuery();
				}
			}
			List<string> ids = new List<string>();
			using (SQLiteCommand cmd = new SQLiteCommand(query, _nodeTable))
			using (SQLiteDataReader reader = cmd.ExecuteReader())
			{
				int column = reader.GetOrdinal("dbid");
				while (reader.Read()) ids.Add(Text(reader.GetValue(column)));
			}
			return ids;
		}

		// Matches the task's template with each candidate in turn; threshold (0,100) and fusion type (0,200) come
		// from the task's parameters. Details mode returns the matching details, First mode stops at the first match.
		private void Run(MatchTask task, ClusterTaskMode mode, byte[] template, List<string> candidates, MatchingParameters parameters, int limit)
		{
			List<ClusterResults> results = new List<ClusterResults>();
			try
			{
				new NTemplate(template).Dispose();
				using (NMatcher matcher = new NMatcher())
				{
					long value;
					if (parameters.TryGetValue(0, 100, out value)) matcher.MatchingThreshold = (int)value;
					if (parameters.TryGetValue(0, 200, out value)) matcher.FusionType = (NMFusionType)value;
					NBuffer probe = new NBuffer(template);
					for (int i = 0; i < candidates.Count && (mode != ClusterTaskMode.First || results.Count == 0); i++)
					{
						byte[] candidate;
						lock (_lock)
						{
							if (task.Kills != _kills) throw new Exception("the node was killed");
							_templates.TryGetValue(candidates[i], out candidate);
						}
						if (candidate != null)
						{
							NMatchingDetails details;
							int score = matcher.Verify(probe, new NBuffer(candidate), out details);
							if (score > 0)
							{
								results.Add(new ClusterResults { id = candidates[i], similarity = score,
									md = mode == ClusterTaskMode.Details ? details.Save().ToByteArray() : new byte[0] });
							}
						}
						lock (_lock)
						{
							task.Progress = Math.Min((i + 1) * 100 / candidates.Count, 99);
							task.Found = results.Count;
						}
					}
				}
				results.Sort((a, b) => b.similarity.CompareTo(a.similarity));
				if (limit > 0 && results.Count > limit) results.RemoveRange(limit, results.Count - limit);
				lock (_lock)
				{
					task.Results = results;
					task.Found = results.Count;
					task.Progress = 100;
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine("Task {0} failed: {1}", task.Id, ex.Message);
				lock (_lock) task.Progress = -1;
			}
		}

		private int Insert(string[] ids, byte[][] templates)
		{
			StoreTask task = NewStoreTask(ids.Length);
			for (int i = 0; i < ids.Length; i++)
			{
				if (_templates.ContainsKey(ids[i]))
				{
					task.Statuses[i] = ClusterInsertDeleteStatus.AlreadyExists;
					task.Errors[i] = string.Format("A template with id '{0}' is already in the database.", ids[i]);
					continue;
				}
				try
				{
					new NTemplate(templates[i]).Dispose();
					_templates.Add(ids[i], templates[i]);
				}
				catch (Exception ex)
				{
					task.Statuses[i] = ClusterInsertDeleteStatus.InvalidTemplate;
					task.Errors[i] = string.Format("The template with id '{0}' could not be read: {1}", ids[i], ex.Message);
				}
			}
			return AddStoreTask(task);
		}

		private int Delete(string[] ids)
		{
			StoreTask task = NewStoreTask(ids.Length);
			for (int i = 0; i < ids.Length; i++)
			{
				if (!_templates.Remove(ids[i]))
				{
					task.Statuses[i] = ClusterInsertDeleteStatus.NotFound;
					task.Errors[i] = string.Format("No template with id '{0}' is in the database.", ids[i]);
				}
			}
			return AddStoreTask(task);
		}

		private static StoreTask NewStoreTask(int count)
		{
			return new StoreTask { Statuses = new ClusterInsertDeleteStatus[count], Errors = new string[count] };
		}

		private int AddStoreTask(StoreTask task)
		{
			_storeTasks.Add(_nextTaskId, task);
			return _nextTaskId++;
		}

		// Reads usertbl (dbid, template) of the database file: all of it (ids null) or the rows of the ids given,
		// forgetting those ids that are no longer there. Without a database file there is nothing to load.
		private void Load(string[] ids)
		{
			if (_databaseFile == null) return;
			Dictionary<string, byte[]> rows = new Dictionary<string, byte[]>();
			using (SQLiteConnection connection = new SQLiteConnection(string.Format("Data Source={0};FailIfMissing=True", _databaseFile)))
			{
				connection.Open();
				// The table as the wizard's SQLite connection creates it.
				Execute(connection, "CREATE TABLE IF NOT EXISTS \"usertbl\" (\"template\" BLOB NOT NULL,\"dbid\" BLOB NOT NULL,\"hash_name\" INTEGER NOT NULL,\"id\" INTEGER PRIMARY KEY NOT NULL);");
				using (SQLiteCommand cmd = new SQLiteCommand("SELECT dbid, template FROM usertbl", connection))
				using (SQLiteDataReader reader = cmd.ExecuteReader())
				{
					while (reader.Read()) rows[Text(reader.GetValue(0))] = reader.GetValue(1) as byte[];
				}
			}
			lock (_lock)
			{
				if (ids == null)
				{
					_templates.Clear();
					ids = new List<string>(rows.Keys).ToArray();
				}
				foreach (string id in ids)
				{
					byte[] template;
					if (rows.TryGetValue(id, out template) && template != null) _templates[id] = template;
					else _templates.Remove(id);
				}
			}
		}

		private static void Execute(SQLiteConnection connection, string sql)
		{
			using (SQLiteCommand cmd = new SQLiteCommand(sql, connection)) cmd.ExecuteNonQuery();
		}

		private static string Text(object value)
		{
			byte[] bytes = value as byte[];
			return bytes != null ? Encoding.UTF8.GetString(bytes) : Convert.ToString(value);
		}
	}
}
