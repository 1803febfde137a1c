// Stand-in for the cluster client library (see README, "Stand-ins"): the framing of the stand-in's own protocol.
// A request is [int32 length][byte kind][fields]; a reply is [int32 length][int32 ClusterStatusCode][fields].
// The stand-in matching server (stubs/MatchingServer) reads and writes the same frames.
using System;
using System.IO;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("MatchingServer")]

namespace Neurotec.Cluster
{
	internal enum PacketKind : byte
	{
		Task = 1, ProgressRequest, ResultRequest, ResultDelete,
		NodesInfoRequest = 20, ServerInfoRequest, ResultsInfoRequest, TasksInfoRequest, TasksShortInfoRequest,
		InsertTemplates, InsertRequest, DeleteTemplates, DeleteRequest, UpdateDatabaseIDs, DatabaseUpdate, DatabaseFlush,
		ServerStart, ServerKill, NodeStop, NodeKill
	}

	internal static class Wire
	{
		public static byte[] Build(PacketKind kind, Action<BinaryWriter> write)
		{
			using (MemoryStream ms = new MemoryStream())
			using (BinaryWriter w = new BinaryWriter(ms))
			{
				w.Write((byte)kind);
				if (write != null) write(w);
				w.Flush();
				return ms.ToArray();
			}
		}

		public static void WriteFrame(Stream stream, byte[] body)
		{
			byte[] frame = new byte[body.Length + 4];
			BitConverter.GetBytes(body.Length).CopyTo(frame, 0);
			body.CopyTo(frame, 4);
			stream.Write(frame, 0, frame.Length);
			stream.Flush();
		}

		// Returns null when the other side has closed the connection.
		public static byte[] ReadFrame(Stream stream)
		{
			byte[] length = ReadExactly(stream, 4);
			return length == null ? null : ReadExactly(stream, BitConverter.ToInt32(length, 0));
		}

		private static byte[] ReadExactly(Stream stream, int count)
		{
			byte[] buffer = new byte[count];
			int read = 0;
			while (read < count)
			{
				int n = stream.Read(buffer, read, count - read);
				if (n <= 0) return null;
				read += n;
			}
			return buffer;
		}

		public static void WriteBytes(BinaryWriter w, byte[] value)
		{
			w.Write(value == null ? 0 : value.Length);
			if (value != null) w.Write(value);
		}

		public static byte[] ReadBytes(BinaryReader r)
		{
			return r.ReadBytes(r.ReadInt32());
		}

		public static void WriteStrings(BinaryWriter w, string[] values)
		{
			w.Write(values.Length);
			foreach (string value in values) w.Write(value ?? "");
		}

		public static string[] ReadStrings(BinaryReader r)
		{
			string[] values = new string[r.ReadInt32()];
			for (int i = 0; i < values.Length; i++) values[i] = r.ReadString();
			return values;
		}

		// A reader over the fields of a reply to a request of the kind wanted, or the status telling why not.
		public static ClusterStatusCode Open(PacketKind kind, ClusterStatusCode status, byte[] body, PacketKind wanted, out BinaryReader reader)
		{
			reader = null;
			if (body == null || kind != wanted) return ClusterStatusCode.InvalidPacket;
			if (status != ClusterStatusCode.Ok) return status;
			reader = new BinaryReader(new MemoryStream(body, 4, body.Length - 4));
			return ClusterStatusCode.Ok;
		}
	}
}
