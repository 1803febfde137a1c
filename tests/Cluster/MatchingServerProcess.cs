/*
 * Starts MatchingServer.exe as a child process on two free loopback ports, passing the database
 * file when one is given, and runs it through mono when the tests themselves run on Mono. The
 * constructor waits for the first output line and requires it to contain "listening"; otherwise it
 * kills the process and throws. After that, the rest of the output is drained so that the
 * redirected pipe is always being read. Dispose kills the server if it is still running and waits
 * up to 5 seconds for it to exit.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Neurotec.Samples;

namespace Neurotec.Tests.Cluster
{
	// Starts the stand-in matching server (stubs/MatchingServer) on free local ports, as the README's command does.
	internal sealed class MatchingServerProcess : IDisposable
	{
		private readonly Process _process;

		public MatchingServerProcess(string databaseFile = null)
		{
			ClientPort = FreePort();
			AdminPort = FreePort();
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MatchingServer.exe");
			string arguments = string.Format("{0} {1}{2}", ClientPort, AdminPort, databaseFile == null ? "" : " \"" + databaseFile + "\"");
			bool mono = Type.GetType("Mono.Runtime") != null;
			_process = Process.Start(new ProcessStartInfo(mono ? "mono" : exe, mono ? "\"" + exe + "\" " + arguments : arguments)
			{
				UseShellExecute = false,
				RedirectStandardOutput = true,
				CreateNoWindow = true
			});
			string line = _process.StandardOutput.ReadLine();
			if (line == null || !line.Contains("listening"))
			{
				// Disposing here keeps a half-started server from outliving the constructor that
				// throws.
				Dispose();
				throw new InvalidOperationException("The matching server did not start: " + line);
			}
			_process.StandardOutput.BaseStream.CopyToAsync(Stream.Null);
			Connection = new MatchingServerConnection("127.0.0.1", ClientPort, AdminPort);
		}

		public int ClientPort { get; private set; }
		public int AdminPort { get; private set; }
		public MatchingServerConnection Connection { get; private set; }

		public static int FreePort()
		{
			// Port 0 makes the system pick a free port, which is read back and then released for
			// the server to bind.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		public void Dispose()
		{
			if (!_process.HasExited)
			{
				_process.Kill();
				_process.WaitForExit(5000);
			}
			_process.Dispose();
		}
	}
}
