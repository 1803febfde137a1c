// Stand-in for the cluster client library (see README, "Stand-ins"): one TCP connection to a port of the
// stand-in matching server. The constructor throws when the server cannot be reached.
using System;
using System.IO;
using System.Net.Sockets;

namespace Neurotec.Cluster
{
	public class Communication
	{
		private TcpClient _client;

		public Communication(string address, int port)
		{
			_client = new TcpClient();
			try
			{
				_client.Connect(address, port);
			}
			catch
			{
				_client.Close();
				throw;
			}
		}

		public ClusterStatusCode SendPacket(AdminPacket packet)
		{
			AdminPacketReceived received;
			ClusterStatusCode statusCode = SendReceivePacket(packet, out received);
			return statusCode == ClusterStatusCode.Ok ? received.Status : statusCode;
		}

		public ClusterStatusCode SendPacket(ClientPacket packet)
		{
			ClientPacketReceived received;
			ClusterStatusCode statusCode = SendReceivePacket(packet, out received);
			return statusCode == ClusterStatusCode.Ok ? received.Status : statusCode;
		}

		public ClusterStatusCode SendReceivePacket(AdminPacket packet, out AdminPacketReceived received)
		{
			byte[] reply;
			ClusterStatusCode statusCode = Exchange(packet.Body, out reply);
			received = statusCode == ClusterStatusCode.Ok ? new AdminPacketReceived((PacketKind)packet.Body[0], reply) : null;
			return statusCode;
		}

		public ClusterStatusCode SendReceivePacket(ClientPacket packet, out ClientPacketReceived received)
		{
			byte[] reply;
			ClusterStatusCode statusCode = Exchange(packet.Body, out reply);
			received = statusCode == ClusterStatusCode.Ok ? new ClientPacketReceived((PacketKind)packet.Body[0], reply) : null;
			return statusCode;
		}

		public void Close()
		{
			if (_client != null)
			{
				_client.Close();
				_client = null;
			}
		}

		private ClusterStatusCode Exchange(byte[] request, out byte[] reply)
		{
			reply = null;
			if (_client == null || request == null) return ClusterStatusCode.CommunicationError;
			try
			{
				NetworkStream stream = _client.GetStream();
				Wire.WriteFrame(stream, request);
				reply = Wire.ReadFrame(stream);
			}
			catch (IOException)
			{
			}
			catch (SocketException)
			{
			}
			catch (InvalidOperationException)
			{
			}
			return reply != null && reply.Length >= 4 ? ClusterStatusCode.Ok : ClusterStatusCode.CommunicationError;
		}
	}
}
