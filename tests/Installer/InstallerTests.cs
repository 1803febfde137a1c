/*
 * Exercises the installer's service registry and licence calls. They use a temporary file named
 * through NINSTALLER_SERVICES, which the constructor sets and Dispose clears before deleting the
 * file. Unregistering a service twice must throw with a not-found code. The online calls must each
 * fail with the server-unavailable code that AssertRefused checks.
 */
using System;
using System.IO;
using Neurotec.Installer;
using Xunit;

namespace Neurotec.Tests.Installer
{
	public class InstallerTests : IDisposable
	{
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
			Assert.True(NInstaller.ServiceExists("demo"));
			NInstaller.UnregisterService("demo");
			Assert.False(NInstaller.ServiceExists("demo"));
			// A second unregister of the same name must throw, and the message must carry the
			// numeric code and its name.
			Exception e = Assert.Throws<Exception>(() => NInstaller.UnregisterService("demo"));
			Assert.Contains("-5 (N_E_NOT_FOUND)", e.Message);
		}

		[Fact]
		public void GenerateIdWithAndWithoutGeneratorPathGivesTheSameId()
		{
			string id = NInstaller.GenerateId("SN-1");
			// The id must be four groups of four uppercase hex digits joined by dashes, and
			// passing a generator path must not change it.
			Assert.Matches("^[0-9A-F]{4}(-[0-9A-F]{4}){3}$", id);
			Assert.Equal(id, NInstaller.GenerateId(Path.GetTempPath(), "SN-1"));
		}

		private static void AssertRefused(Action call)
		{
			Exception e = Assert.Throws<Exception>(call);
			Assert.Contains("-7 (N_E_SERVER_UNAVAILABLE)", e.Message);
		}

		[Fact]
		public void TestTrialServerRefuses()
		{
			AssertRefused(() => NInstaller.TestTrialServer());
		}

		[Fact]
		public void ActivateOnlineRefuses()
		{
			AssertRefused(() => NInstaller.ActivateOnline(NInstaller.GenerateId("SN-1")));
		}

		[Fact]
		public void DeactivationIdForProductRefuses()
		{
			AssertRefused(() => NInstaller.GenerateDeactivationId("product"));
		}

		[Fact]
		public void DeactivationIdForLicenseRefuses()
		{
			AssertRefused(() => NInstaller.GenerateDeactivationIdForLicense("licence text"));
		}
	}
}
