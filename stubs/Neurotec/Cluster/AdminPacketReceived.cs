// Stand-in for the cluster client library (see README, "Stand-ins"): the stand-in matching server's reply to an
// AdminPacket. Each getter reads the reply to its own kind of request and returns InvalidPacket for any other.
using System;
using System.IO;

namespace Neurotec.Cluster
{
	public class AdminPacketReceived
	{
		private readonly PacketKind _kind;
		private byte[] _body;

		internal AdminPacketReceived(PacketKind kind, byte[] body)
		{
			_kind = kind;
			_body = body;
		}

		internal ClusterStatusCode Status
		{
			get { return (ClusterStatusCode)BitConverter.ToInt32(_body, 0); }
		}

		public ClusterStatusCode GetNodesInfo(out NodeInfo[] nodes)
		{
			nodes = null;
			BinaryReader r;
			ClusterStatusCode statusCode = Open(PacketKind.NodesInfoRequest, out r);
			if (statusCode != ClusterStatusCode.Ok) return statusCode;
			nodes = new NodeInfo[r.ReadInt32()];
			for (int i = 0; i < nodes.Length; i++) nodes[i] = new NodeInfo { id = r.ReadInt32() };
			return statusCode;
		}

		public ClusterStatusCode GetServerInfo(out ClusterServerStatus status)
		{
			status = null;
			BinaryReader r;
			ClusterStatusCode statusCode = Open(PacketKind.ServerInfoRequest, out r);
			if (statusCode != ClusterStatusCode.Ok) return statusCode;
			status = new ClusterServerStatus { running = r.ReadBoolean(), templateCount = r.ReadInt32() };
			return statusCode;
		}

		public ClusterStatusCode GetResults(out int[] taskIds)
		{
			taskIds = null;
			BinaryReader r;
			ClusterStatusCode statusCode = Open(PacketKind.ResultsInfoRequest, out r);
			if (statusCode != ClusterStatusCode.Ok) return statusCode;
			taskIds = new int[r.ReadInt32()];
			for (int i = 0; i < taskIds.Length; i++) taskIds[i] = r.ReadInt32();
			return statusCode;
		}

		public ClusterStatusCode GetTasksInfo(out TaskInfo[] tasks)
		{
			tasks = null;
			BinaryReader r;
			ClusterStatusCode statusCode = Open(PacketKind.TasksInfoRequest, out r);
			if (statusCode != ClusterStatusCode.Ok) return statusCode;
			tasks = new TaskInfo[r.ReadInt32()];
			for (int i = 0; i < tasks.Length; i++) tasks[i] = new TaskInfo { taskId = r.ReadInt32(), progress = r.ReadInt32(), templatesFound = r.ReadInt32() };
			return statusCode;
		}

		public ClusterStatusCode GetTasksShortInfo(out TaskShortInfo[] tasks)
		{
			tasks = null;
			BinaryReader r;
			ClusterStatusCode statusCode = Open(PacketKind.TasksShortInfoRequest, out r);
			if (statusCode != ClusterStatusCode.Ok) return statusCode;
			tasks = new TaskShortInfo[r.ReadInt32()];
			for (int i = 0; i < tasks.Length; i++) tasks[i] = new TaskShortInfo { taskId = r.ReadInt32() };
			return statusCode;
		}

		public ClusterStatusCode GetInsertTaskId(out int taskId) { return GetTaskId(PacketKind.InsertTemplates, out taskId); }
		public ClusterStatusCode GetDeleteTaskId(out int taskId) { return GetTaskId(PacketKind.DeleteTemplates, out taskId); }
		public ClusterStatusCode GetInsertTaskResult(out ClusterInsertDeleteResult result) { return GetTaskResult(PacketKind.InsertRequest, out result); }
		public ClusterStatusCode GetDeleteTaskResult(out ClusterInsertDeleteResult result) { return GetTaskResult(PacketKind.DeleteRequest, out result); }

		public ClusterStatusCode GetInsertTaskStatus(int index, out ClusterInsertDeleteStatus status)
		{
			string error;
			return GetTaskEntry(PacketKind.InsertRequest, index, out status, out error);
		}

		public ClusterStatusCode GetDeleteTaskStatus(int index, out ClusterInsertDeleteStatus status)
		{
			string error;
			return GetTaskEntry(PacketKind.DeleteRequest, index, out status, out error);
		}

		public ClusterStatusCode GetInsertTaskError(int index, out string error)
		{
			ClusterInsertDeleteStatus status;
			return GetTaskEntry(PacketKind.InsertRequest, index, out status, out error);
		}

		public ClusterStatusCode GetDeleteTaskError(int index, out string error)
		{
			ClusterInsertDeleteStatus status;
			return GetTaskEntry(PacketKind.DeleteRequest, index, out status, out error);
		}

		public void DestroyPacket()
		{
			_body = null;
		}

		private ClusterStatusCode GetTaskId(PacketKind kind, out int taskId)
		{
			taskId = -1;
			BinaryReader r;
			ClusterStatusCode statusCode = Open(kind, out r);
			if (statusCode == ClusterStatusCode.Ok) taskId = r.ReadInt32();
			return statusCode;
		}

		private ClusterStatusCode GetTaskResult(PacketKind kind, out ClusterInsertDeleteResult result)
		{
			result = ClusterInsertDeleteResult.NotReady;
			BinaryReader r;
			ClusterStatusCode statusCode = Open(kind, out r);
			if (statusCode == ClusterStatusCode.Ok) result = (ClusterInsertDeleteResult)r.ReadInt32();
			return statusCode;
		}

		// Reply to an insert or delete request: result, then a status and an error text per template of the task.
		private ClusterStatusCode GetTaskEntry(PacketKind kind, int index, out ClusterInsertDeleteStatus status, out string error)
		{
			status = ClusterInsertDeleteStatus.Success;
			error = null;
			BinaryReader r;
			ClusterStatusCode statusCode = Open(kind, out r);
			if (statusCode != ClusterStatusCode.Ok) return statusCode;
			r.ReadInt32();
			int count = r.ReadInt32();
			if (index < 0 || index >= count) return ClusterStatusCode.InvalidPacket;
			for (int i = 0; i <= index; i++)
			{
				status = (ClusterInsertDeleteStatus)r.ReadInt32();
				error = r.ReadString();
			}
			return statusCode;
		}

		private ClusterStatusCode Open(PacketKind wanted, out BinaryReader reader)
		{
			return Wire.Open(_kind, _body == null ? ClusterStatusCode.InvalidPacket : Status, _body, wanted, out reader);
		}
	}
}
