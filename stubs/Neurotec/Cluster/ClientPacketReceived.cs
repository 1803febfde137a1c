// Stand-in for the cluster client library (see README, "Stand-ins"): the stand-in matching server's reply to a
// ClientPacket. Each getter reads the reply to its own kind of request and returns InvalidPacket for any other.
using System;
using System.IO;

namespace Neurotec.Cluster
{
	public class ClientPacketReceived
	{
		private readonly PacketKind _kind;
		private byte[] _body;

		internal ClientPacketReceived(PacketKind kind, byte[] body)
		{
			_kind = kind;
			_body = body;
		}

		internal ClusterStatusCode Status
		{
			get { return (ClusterStatusCode)BitConverter.ToInt32(_body, 0); }
		}

		// -1 when the server refused the task.
		public ClusterStatusCode GetTaskID(out int taskId)
		{
			taskId = -1;
			BinaryReader r;
			ClusterStatusCode statusCode = Open(PacketKind.Task, out r);
			if (statusCode == ClusterStatusCode.Ok) taskId = r.ReadInt32();
			return statusCode;
		}

		// progress is 0..100, or below 0 when the task failed.
		public ClusterStatusCode GetTaskProgress(out int progress, out int templatesFound)
		{
			progress = -1;
			templatesFound = 0;
			BinaryReader r;
			ClusterStatusCode statusCode = Open(PacketKind.ProgressRequest, out r);
			if (statusCode != ClusterStatusCode.Ok) return statusCode;
			progress = r.ReadInt32();
			templatesFound = r.ReadInt32();
			return statusCode;
		}

		public ClusterStatusCode GetResultsErrorString(out string error)
		{
			error = null;
			BinaryReader r;
			ClusterStatusCode statusCode = Open(PacketKind.ResultRequest, out r);
			if (statusCode == ClusterStatusCode.Ok) error = r.ReadString();
			return statusCode;
		}

		public ClusterStatusCode GetResults(out ClusterResults[] results)
		{
			results = null;
			BinaryReader r;
			ClusterStatusCode statusCode = Open(PacketKind.ResultRequest, out r);
			if (statusCode != ClusterStatusCode.Ok) return statusCode;
			r.ReadString();
			results = new ClusterResults[r.ReadInt32()];
			for (int i = 0; i < results.Length; i++)
			{
				results[i] = new ClusterResults { id = r.ReadString(), similarity = r.ReadInt32(), md = Wire.ReadBytes(r) };
			}
			return statusCode;
		}

		public void DestroyPacket()
		{
			_body = null;
		}

		private ClusterStatusCode Open(PacketKind wanted, out BinaryReader reader)
		{
			return Wire.Open(_kind, _body == null ? ClusterStatusCode.InvalidPacket : Status, _body, wanted, out reader);
		}
	}
}
