/*
 * Checks the text reports that DiagnosticsAPI builds: component versions for each product id, the
 * cluster node section, installed runtimes, general and process information, the PATH value, and
 * the fallback texts for sources that can't be reached. Each instance makes a temporary folder
 * holding a copy of the assembly that defines NCore under the name Neurotec.dll, so a component
 * scan finds exactly that DLL and writes an error line for each other one. Several tests change
 * the process working directory, and Dispose sets it back before deleting the folder. Dispose also
 * removes the "folder\cluster_node" directory, which on Linux is a sibling of the folder rather
 * than a child of it.
 */
using System;
using System.IO;
using Neurotec.Diagnostics;
using Xunit;

namespace Neurotec.Tests.Diagnostics
{
	// Some tests change the process working directory: each test puts it back.
	public class DiagnosticsTests : IDisposable
	{
		/// <summary>
		/// Read when the instance is built, before any test can change it.
		/// </summary>
		private readonly string startDir = Directory.GetCurrentDirectory();
		private readonly string folder = Path.Combine(Path.GetTempPath(), "diag-tests-" + Guid.NewGuid().ToString("N"));

		public DiagnosticsTests()
		{
			Directory.CreateDirectory(folder);
			File.Copy(typeof(NCore).Assembly.Location, Path.Combine(folder, "Neurotec.dll"));
		}

		public void Dispose()
		{
			// The working directory is restored first, so the process isn't left inside a folder
			// that is about to be deleted.
			Directory.SetCurrentDirectory(startDir);
			Directory.Delete(folder, true);
			if (Directory.Exists(folder + "\\cluster_node")) Directory.Delete(folder + "\\cluster_node");
		}

		[Fact]
		public void ComponentsOfFolderReportStandInAndOneErrorLinePerMissingDll()
		{
			string[] lines = DiagnosticsAPI.GetRegisteredComponents(DiagnosticAPIProductId.VeriFinger, folder).TrimEnd('\n').Split('\n');
			Assert.Equal(9, lines.Length);
			Assert.StartsWith("Neurotec: Ver 4.2.0.0, Created: ", lines[2]);
			Assert.StartsWith("Neurotec.Images.NImages: ", lines[3]);
			Assert.StartsWith("Neurotec.Biometrics.FPScannerMan: ", lines[4]);
			Assert.StartsWith("Neurotec.Biometrics.NTemplate: ", lines[8]);
		}

		[Fact]
		public void ComponentsWithoutFolderLookInCurrentDirectory()
		{
			// An empty folder argument makes the scan look in the working directory, which here is
			// the temporary folder.
			Directory.SetCurrentDirectory(folder);
			Assert.Contains("\nNeurotec: Ver 4.2.0.0", DiagnosticsAPI.GetRegisteredComponents(DiagnosticAPIProductId.VeriEye, ""));
		}

		[Fact]
		public void ExtendedIdsAddClusterAndLicensingLines()
		{
			string plain = DiagnosticsAPI.GetRegisteredComponents(DiagnosticAPIProductId.VeriLook, folder);
			string extended = DiagnosticsAPI.GetRegisteredComponents(DiagnosticAPIProductId.VeriLook_Extended, folder);
			Assert.DoesNotContain("Neurotec.Cluster.Communication: ", plain);
			// An extended id gives the plain report unchanged, followed by the extra cluster and
			// licensing lines.
			Assert.StartsWith(plain + "Neurotec.Cluster.Communication: ", extended);
			Assert.Contains("\nNeurotec.Licensing.NLicensing: ", extended);
		}

		[Fact]
		public void ExtendedMatcherReportsMissingClusterNodeFolderAndKeepsDirectory()
		{
			string callerDir = Directory.GetCurrentDirectory();
			string plain = DiagnosticsAPI.GetRegisteredComponents(DiagnosticAPIProductId.MegaMatcher, folder);
			string extended = DiagnosticsAPI.GetRegisteredComponents(DiagnosticAPIProductId.MegaMatcher_Extended, folder);
			Assert.Contains("\nClient and Server:\n", plain);
			Assert.DoesNotContain("Cluster node:", plain);
			// The temporary folder has no cluster_node subfolder, so the node section holds only
			// the error text.
			Assert.StartsWith(plain + "\nCluster node:\nCant retrieve data. ", extended);
			// The scan must leave the caller's working directory as it found it.
			Assert.Equal(callerDir, Directory.GetCurrentDirectory());
		}

		[Fact]
		public void ClusterNodeSectionLooksInTheSubfolder()
		{
			// the code joins the subfolder with a backslash: on Linux that names this sibling folder
			Directory.CreateDirectory(folder + "\\cluster_node");
			string report = DiagnosticsAPI.GetRegisteredComponents(DiagnosticAPIProductId.MegaMatcher_Extended, folder);
			string node = report.Substring(report.IndexOf("\nCluster node:\n"));
			Assert.StartsWith("\nCluster node:\nNeurotec.NCore: ", node);
			// The node section lists its own components, and the copied DLL isn't in that empty
			// subfolder.
			Assert.DoesNotContain("Neurotec: Ver", node);
		}

		[Fact]
		public void RuntimeOfNewerBuildWithShorterRevisionIsDetected()
		{
			Directory.SetCurrentDirectory(folder);
			// the folder the code lists; under Mono SystemDirectory is empty, so it lies in the current directory
			Directory.CreateDirectory(Path.Combine(Environment.SystemDirectory + "\\..\\WinSxS", "x86_Microsoft.VC80.CRT_1fc8b3b9a1e18e3b_8.0.50727.4053_x-ww_e6967989"));
			// The report is the header followed by one folder name per line.
			Assert.Equal("Installed runtimes: \nx86_Microsoft.VC80.CRT_1fc8b3b9a1e18e3b_8.0.50727.4053_x-ww_e6967989\n", DiagnosticsAPI.GetInstalledRuntimesInfo());
		}

		[Fact]
		public void GeneralInfoFallsBackToEnvironmentWithoutWmi()
		{
			Version v = Environment.OSVersion.Version;
			Assert.StartsWith(string.Format("General info:\nOS Version: {0}. Version {1}.{2} (Build {3}).",
				Environment.OSVersion.Platform, v.Major, v.Minor, v.Build), DiagnosticsAPI.GetGeneralInfo());
		}

		[Fact]
		public void RunningPgInfoShowsOnlyFirst10000BytesOfLog()
		{
			Directory.SetCurrentDirectory(folder);
			// With no log file yet, the log part of the report is the error text.
			string report = DiagnosticsAPI.GetRunningPgInfo();
			// the process scan ends in "No pgs are running!" or, when a process exits while it is read, in its error line
			Assert.StartsWith("\nRunning pgs:\n", report);
			Assert.Contains("\npgd.log file: \nError retrieving data.\n", report);
			// The path the report reads; under Mono SystemDirectory is empty, so it is a file in the current directory.
			File.WriteAllText(Environment.SystemDirectory + "\\pgd.log", new string('x', 10000) + "TAIL");
			// The file holds 10004 characters, and the report ends with just the first 10000 of
			// them, so "TAIL" is cut off.
			Assert.EndsWith("\npgd.log file: \n" + new string('x', 10000), DiagnosticsAPI.GetRunningPgInfo());
		}

		[Fact]
		public void PathReportIsThePathVariable()
		{
			Assert.Equal(Environment.GetEnvironmentVariable("PATH"), DiagnosticsAPI.GetPathEnvVariable());
		}

		[Fact]
		public void WindowsOnlySourcesGiveTheirFallbackText()
		{
			// With no COM library and no runtime folder, these sources give their fixed fallback
			// texts.
			Assert.Equal("FPScannerManCom: Not installed.", DiagnosticsAPI.GetComLibsAndFPSmmContents(folder));
			Assert.StartsWith("Installed runtimes: Error retrieving data. ", DiagnosticsAPI.GetInstalledRuntimesInfo());
		}

		[Fact]
		public void UnreachableServersGiveFailureText()
		{
			// With no server reachable, the two trial tests still return some text, and the other
			// two return their fixed failure strings.
			Assert.False(string.IsNullOrEmpty(DiagnosticsAPI.TestTrialServerHttp()));
			Assert.False(string.IsNullOrEmpty(DiagnosticsAPI.TestTrialServerSockets()));
			Assert.Equal("Error retrieving data.", DiagnosticsAPI.GetTrialTimeLeft());
			Assert.Equal("Failed to retrieve IP address", DiagnosticsAPI.GetMyIP());
		}
	}
}
