// Stand-in for the cluster client library (see README, "Stand-ins"): a request to the client port of the
// stand-in matching server.
using System;
using System.IO;

namespace Neurotec.Cluster
{
	public class ClientPacket
	{
		internal byte[] Body;

		private ClientPacket(PacketKind kind, Action<BinaryWriter> write)
		{
			Body = Wire.Build(kind, write);
		}

		public static ClientPacket CreateTask(ClusterTaskMode mode, byte[] template, string query, MatchingParameters parameters, int resultsLimit)
		{
			return new ClientPacket(PacketKind.Task, w =>
			{
				w.Write((int)mode);
				Wire.WriteBytes(w, template);
				w.Write(query ?? "");
				(parameters ?? new MatchingParameters()).Write(w);
				w.Write(resultsLimit);
			});
		}

		public static ClientPacket CreateProgressRequest(int taskId)
		{
			return new ClientPacket(PacketKind.ProgressRequest, w => w.Write(taskId));
		}

		public static ClientPacket CreateResultRequest(int taskId, int first, int count)
		{
			return new ClientPacket(PacketKind.ResultRequest, w => { w.Write(taskId); w.Write(first); w.Write(count); });
		}

		public static ClientPacket CreateResultDelete(int taskId)
		{
			return new ClientPacket(PacketKind.ResultDelete, w => w.Write(taskId));
		}

		public void DestroyPacket()
		{
			Body = null;
		}
	}
}
