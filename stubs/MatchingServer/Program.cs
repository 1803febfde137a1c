// Stand-in for the cluster matching server (see README, "Stand-ins"): listens on 127.0.0.1 on a client port
// (matching tasks) and an admin port (nodes, tasks, database), and answers the packets of Neurotec.Cluster.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Neurotec.Cluster;

namespace MatchingServer
{
	internal delegate ClusterStatusCode PacketHandler(PacketKind kind, BinaryReader request, BinaryWriter reply);

	internal static class Program
	{
		private static int Main(string[] args)
		{
			int clientPort, adminPort;
			if (args.Length < 2 || args.Length > 3 || !int.TryParse(args[0], out clientPort) || !int.TryParse(args[1], out adminPort))
			{
				Console.Error.WriteLine("Usage: MatchingServer.exe <client port> <admin port> [<SQLite database file>]");
				return 2;
			}
			Server server;
			try
			{
				server = new Server(args.Length > 2 ? args[2] : null);
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine("Could not load the database: {0}", ex.Message);
				return 1;
			}
			TcpListener clients = new TcpListener(IPAddress.Loopback, clientPort);
			TcpListener admin = new TcpListener(IPAddress.Loopback, adminPort);
			clients.Start();
			admin.Start();
			Console.WriteLine("Matching server listening on 127.0.0.1: client port {0}, admin port {1}; {2} templates loaded",
				clientPort, adminPort, server.TemplateCount);
			Thread adminThread = new Thread(() => Listen(admin, server.HandleAdmin));
			adminThread.IsBackground = true;
			adminThread.Start();
			Listen(clients, server.HandleClient);
			return 0;
		}

		private static void Listen(TcpListener listener, PacketHandler handler)
		{
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				Thread thread = new Thread(() => Serve(client, handler));
				thread.IsBackground = true;
				thread.Start();
			}
		}

		// One connection: answers its requests in turn until the client closes it.
		private static void Serve(TcpClient client, PacketHandler handler)
		{
			using (client)
			{
				try
				{
					NetworkStream stream = client.GetStream();
					byte[] request;
					while ((request = Wire.ReadFrame(stream)) != null)
					{
						Wire.WriteFrame(stream, Answer(request, handler));
					}
				}
				catch (Exception ex)
				{
					if (!(ex is IOException)) Console.WriteLine("Connection dropped: {0}", ex.Message);
				}
			}
		}

		private static byte[] Answer(byte[] request, PacketHandler handler)
		{
			using (MemoryStream reply = new MemoryStream())
			using (BinaryWriter writer = new BinaryWriter(reply))
			{
				writer.Write(0);
				ClusterStatusCode status;
				try
				{
					status = request.Length == 0 ? ClusterStatusCode.InvalidPacket
						: handler((PacketKind)request[0], new BinaryReader(new MemoryStream(request, 1, request.Length - 1)), writer);
				}
				catch (EndOfStreamException)
				{
					status = ClusterStatusCode.InvalidPacket;
				}
				writer.Flush();
				if (status != ClusterStatusCode.Ok) reply.SetLength(4);
				reply.Position = 0;
				writer.Write((int)status);
				writer.Flush();
				return reply.ToArray();
			}
		}
	}
}
