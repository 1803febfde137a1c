// Stand-in for the cluster client library (see README, "Stand-ins"): a request to the admin port of the
// stand-in matching server.
using System;
using System.IO;

namespace Neurotec.Cluster
{
	public class AdminPacket
	{
		internal byte[] Body;

		private AdminPacket(PacketKind kind, Action<BinaryWriter> write)
		{
			Body = Wire.Build(kind, write);
		}

		public static AdminPacket CreatePacket_NodesInfoRequest() { return new AdminPacket(PacketKind.NodesInfoRequest, null); }
		public static AdminPacket CreatePacket_ServerInfoRequest() { return new AdminPacket(PacketKind.ServerInfoRequest, null); }
		public static AdminPacket CreatePacket_ResultsInfoRequest() { return new AdminPacket(PacketKind.ResultsInfoRequest, null); }
		public static AdminPacket CreatePacket_TasksInfoRequest() { return new AdminPacket(PacketKind.TasksInfoRequest, null); }
		public static AdminPacket CreatePacket_TasksShortInfoRequest() { return new AdminPacket(PacketKind.TasksShortInfoRequest, null); }
		public static AdminPacket CreatePacket_DatabaseUpdate() { return new AdminPacket(PacketKind.DatabaseUpdate, null); }
		public static AdminPacket CreatePacket_DatabaseFlush() { return new AdminPacket(PacketKind.DatabaseFlush, null); }
		public static AdminPacket CreatePacket_ServerStart() { return new AdminPacket(PacketKind.ServerStart, null); }
		public static AdminPacket CreatePacket_ServerKill() { return new AdminPacket(PacketKind.ServerKill, null); }

		public static AdminPacket CreatePacket_NodeStop(int nodeId)
		{
			return new AdminPacket(PacketKind.NodeStop, w => w.Write(nodeId));
		}

		public static AdminPacket CreatePacket_NodeKill(int nodeId)
		{
			return new AdminPacket(PacketKind.NodeKill, w => w.Write(nodeId));
		}

		public static AdminPacket CreatePacket_UpdateDatabaseIDs(string[] ids)
		{
			return new AdminPacket(PacketKind.UpdateDatabaseIDs, w => Wire.WriteStrings(w, ids));
		}

		public static AdminPacket CreatePacket_InsertTemplates(string[] ids, byte[][] templates)
		{
			return new AdminPacket(PacketKind.InsertTemplates, w =>
			{
				Wire.WriteStrings(w, ids);
				foreach (byte[] template in templates) Wire.WriteBytes(w, template);
			});
		}

		public static AdminPacket CreatePacket_InsertRequest(int taskId)
		{
			return new AdminPacket(PacketKind.InsertRequest, w => w.Write(taskId));
		}

		public static AdminPacket CreatePacket_DeleteTemplates(string[] ids)
		{
			return new AdminPacket(PacketKind.DeleteTemplates, w => Wire.WriteStrings(w, ids));
		}

		public static AdminPacket CreatePacket_DeleteRequest(int taskId)
		{
			return new AdminPacket(PacketKind.DeleteRequest, w => w.Write(taskId));
		}

		public void DestroyPacket()
		{
			Body = null;
		}
	}
}
