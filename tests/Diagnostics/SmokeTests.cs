using Neurotec.Diagnostics;
using Xunit;

namespace Neurotec.Tests.Diagnostics
{
	public class SmokeTests
	{
		[Fact]
		public void PathReportNamesPath()
		{
			Assert.Contains("PATH", DiagnosticsAPI.GetPathEnvVariable().ToUpperInvariant());
		}
	}
}
