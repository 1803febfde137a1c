// Example: calls one public call of Neurotec.Installer.NInstaller with the arguments given on the
// command line and prints its result or its error.
using System;
using Neurotec.Installer;

class Program
{
	/// <summary>
	/// Returns 2 after printing the usage for a missing or unknown call name, 1 when the chosen
	/// call throws, and 0 otherwise.
	/// </summary>
	static int Main(string[] args)
	{
		// With no arguments the call name is the empty string, which reaches the default case and
		// prints the usage. Missing arguments after it become null and are passed on as they are.
		string call = args.Length > 0 ? args[0] : "";
		string a1 = args.Length > 1 ? args[1] : null;
		string a2 = args.Length > 2 ? args[2] : null;
		string a3 = args.Length > 3 ? args[3] : null;
		try
		{
			// Calls that return nothing leave "OK" as the printed result.
			string result = "OK";
			switch (call)
			{
				case "RegisterService": NInstaller.RegisterService(a1, a2, a3); break;
				case "UnregisterService": NInstaller.UnregisterService(a1); break;
				case "ServiceExists": result = NInstaller.ServiceExists(a1).ToString(); break;
				case "TestTrialServer": NInstaller.TestTrialServer(); break;
				// When the optional idGenPath (a2) is given, it is passed first and the serial
				// number second. The two deactivation cases below use the same order.
				case "GenerateId": result = a2 == null ? NInstaller.GenerateId(a1) : NInstaller.GenerateId(a2, a1); break;
				case "ActivateOnline": result = NInstaller.ActivateOnline(a1); break;
				case "GenerateDeactivationId": result = a2 == null ? NInstaller.GenerateDeactivationId(a1) : NInstaller.GenerateDeactivationId(a2, a1); break;
				case "GenerateDeactivationIdForLicense": result = a2 == null ? NInstaller.GenerateDeactivationIdForLicense(a1) : NInstaller.GenerateDeactivationIdForLicense(a2, a1); break;
				default:
					Console.WriteLine("usage: Installer.exe RegisterService <name> <binPath> <description> | UnregisterService <name> | ServiceExists <name>");
					Console.WriteLine("       | TestTrialServer | GenerateId <serialNumber> [idGenPath] | ActivateOnline <id>");
					Console.WriteLine("       | GenerateDeactivationId <productName> [idGenPath] | GenerateDeactivationIdForLicense <license> [idGenPath]");
					return 2;
			}
			Console.WriteLine(result);
			return 0;
		}
		catch (Exception e)
		{
			// Only the exception's message is printed, not its type or stack trace.
			Console.WriteLine("Error: " + e.Message);
			return 1;
		}
	}
}
