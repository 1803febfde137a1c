using System;
using System.IO;
using System.Runtime.InteropServices;
using Neurotec.Installer;
using Xunit;

namespace Neurotec.Tests.Installer
{
	public class InstallerTests : IDisposable
	{
		// Counters of the native stand-in (stubs/NInstaller): strings handed out and not freed, NFree calls.
		[DllImport("NInstaller")]
		private static extern int NStubLiveStrings();
		[DllImport("NInstaller")]
		private static extern int NStubFreeCalls();

		private readonly string services = Path.GetTempFileName();

		public InstallerTests()
		{
			Environment.SetEnvironmentVariable("NINSTALLER_SERVICES", services);
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("NINSTALLER_SERVICES", null);
			File.Delete(services);
		}

		[Fact]
		public void RegisteredServiceExistsUntilUnregistered()
		{
			NInstaller.RegisterService("demo", "/usr/bin/demo", "Demo service");
			NInstaller.ServiceExists("demo");
			NInstaller.UnregisterService("demo");
			Exception e = Assert.Throws<Exception>(() => NInstaller.ServiceExists("demo"));
			Assert.Contains("-5 (N_E_NOT_FOUND)", e.Message);
		}

		[Fact]
		public void GenerateIdWithAndWithoutGeneratorPathFreesTheString()
		{
			int live = NStubLiveStrings();
			string id = NInstaller.GenerateId("SN-1");
			Assert.Matches("^[0-9A-F]{4}(-[0-9A-F]{4}){3}$", id);
			Assert.Equal(id, NInstaller.GenerateId(Path.GetTempPath(), "SN-1"));
			Assert.Equal(live, NStubLiveStrings());
		}

		private static void AssertRefused(Action call, int frees)
		{
			int freeCalls = NStubFreeCalls();
			Exception e = Assert.Throws<Exception>(call);
			Assert.Contains("-7 (N_E_SERVER_UNAVAILABLE)", e.Message);
			Assert.Equal(freeCalls + frees, NStubFreeCalls());
		}

		[Fact]
		public void TestTrialServerRefuses()
		{
			AssertRefused(() => NInstaller.TestTrialServer(), 0);
		}

		[Fact]
		public void ActivateOnlineRefusesAndFrees()
		{
			AssertRefused(() => NInstaller.ActivateOnline(NInstaller.GenerateId("SN-1")), 2);
		}

		[Fact]
		public void DeactivationIdForProductRefusesAndFrees()
		{
			AssertRefused(() => NInstaller.GenerateDeactivationId("VeriFinger"), 1);
		}

		[Fact]
		public void DeactivationIdForLicenseRefusesAndFrees()
		{
			AssertRefused(() => NInstaller.GenerateDeactivationIdForLicense("licence text"), 1);
		}
	}
}
