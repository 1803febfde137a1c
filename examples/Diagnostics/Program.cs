// Example: prints every report of Neurotec.Diagnostics.DiagnosticsAPI for the product id and the
// components folder given on the command line (no folder: the current directory).
using System;
using System.IO;
using Neurotec.Diagnostics;

class Program
{
	static int Main(string[] args)
	{
		if (args.Length < 1)
		{
			Console.WriteLine("usage: Diagnostics.exe <" + string.Join("|", Enum.GetNames(typeof(DiagnosticAPIProductId))) + "> [componentsFolder]");
			return 2;
		}
		DiagnosticAPIProductId id = (DiagnosticAPIProductId)Enum.Parse(typeof(DiagnosticAPIProductId), args[0], true);
		// A relative folder is made absolute: GetRegisteredComponents changes to that folder before each lookup.
		string folder = args.Length > 1 && args[1] != "" ? Path.GetFullPath(args[1]) : (args.Length > 1 ? args[1] : null);
		Console.WriteLine("== GetRegisteredComponents\n" + DiagnosticsAPI.GetRegisteredComponents(id, folder));
		Console.WriteLine("== GetGeneralInfo\n" + DiagnosticsAPI.GetGeneralInfo());
		Console.WriteLine("== GetRunningPgInfo\n" + DiagnosticsAPI.GetRunningPgInfo());
		Console.WriteLine("== GetPathEnvVariable\n" + DiagnosticsAPI.GetPathEnvVariable());
		Console.WriteLine("== GetComLibsAndFPSmmContents\n" + DiagnosticsAPI.GetComLibsAndFPSmmContents(folder));
		Console.WriteLine("== GetInstalledRuntimesInfo\n" + DiagnosticsAPI.GetInstalledRuntimesInfo());
		Console.WriteLine("== TestTrialServerHttp\n" + DiagnosticsAPI.TestTrialServerHttp());
		Console.WriteLine("== TestTrialServerSockets\n" + DiagnosticsAPI.TestTrialServerSockets());
		Console.WriteLine("== GetTrialTimeLeft\n" + DiagnosticsAPI.GetTrialTimeLeft());
		Console.WriteLine("== GetMyIP\n" + DiagnosticsAPI.GetMyIP());
		return 0;
	}
}
