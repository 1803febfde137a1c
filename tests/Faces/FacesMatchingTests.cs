/*
 * Enrolls two drawn faces into a local store kept in a per-test temporary folder, then runs
 * identification and verification through the wizard and checks the result text. Run gives each
 * scenario a fresh faces capture page and opens the image file through it.
 */
using System;
using System.IO;
using Neurotec.Samples;
using Neurotec.Samples.Faces;
using Neurotec.Tests.Pages;
using Xunit;

namespace Neurotec.Tests.Faces
{
	using Database = Neurotec.Samples.Database;

	public class FacesMatchingTests : IDisposable
	{
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "facematch-" + Guid.NewGuid().ToString("N"));

		public FacesMatchingTests()
		{
			Directory.CreateDirectory(_folder);
		}

		public void Dispose()
		{
			Directory.Delete(_folder, true);
		}

		private static string Run(WizardScenario scenario, Database database, string id, string image)
		{
			AddFacesPage page = new AddFacesPage();
			return LocalScenario.Run(scenario, database, id, page, () => LocalScenario.Open(page, image));
		}

		[Fact]
		public void IdentificationAndVerificationOnTheLocalStoreFindTheEnrolledFace()
		{
			// The last argument to DrawFace differs, so the two images are different faces, as the
			// failed verification below confirms.
			string alice = AddFacesPageTests.DrawFace(_folder, "alice.png", 0);
			string bob = AddFacesPageTests.DrawFace(_folder, "bob.png", 2);
			Database database = new Database(Path.Combine(_folder, "local.dat"));
			Assert.Contains("'alice'", Run(WizardScenario.Enroll, database, "alice", alice));
			Assert.Contains("'bob'", Run(WizardScenario.Enroll, database, "bob", bob));

			// Identification passes a null id, so the runner leaves the summary's template id
			// field as it is.
			string identified = Run(WizardScenario.Identify, database, null, alice);
			Assert.Contains("Matched with id=alice", identified);
			Assert.DoesNotContain("id=bob", identified);
			Assert.Contains("Face match details", identified);

			Assert.Contains("face index 0: matched with index 0", Run(WizardScenario.Verify, database, "alice", alice));
			Assert.Contains("face index 0: doesn't match", Run(WizardScenario.Verify, database, "alice", bob));
		}
	}
}
