using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using Neurotec.Biometrics;
using Neurotec.Devices;
using Neurotec.Images;
using Xunit;

namespace Neurotec.Tests.Devices
{
	public class DeviceTests : IDisposable
	{
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "devtest-" + Guid.NewGuid().ToString("N"));

		public DeviceTests()
		{
			Directory.CreateDirectory(_folder);
		}

		public void Dispose()
		{
			Directory.Delete(_folder, true);
		}

		// The manager reads the kind's variable when made; the device it lists keeps working after the variable is
		// restored, so other tests do not see it.
		private NDevice GetDevice(NDeviceType kind, string folder)
		{
			string variable = NDeviceManager.GetFolderVariable(kind);
			string old = Environment.GetEnvironmentVariable(variable);
			Environment.SetEnvironmentVariable(variable, folder);
			try
			{
				NDevice[] devices = new NDeviceManager(kind).Devices;
				return devices.Length == 0 ? null : devices[0];
			}
			finally
			{
				Environment.SetEnvironmentVariable(variable, old);
			}
		}

		private void SaveImage(string name, int width)
		{
			using (Bitmap bitmap = new Bitmap(width, 8))
			{
				bitmap.Save(Path.Combine(_folder, name), ImageFormat.Png);
			}
		}

		[Fact]
		public void EachCaptureTakesTheNextFileAndPreviewsItFirst()
		{
			SaveImage("a.png", 10);
			SaveImage("b.png", 20);
			File.WriteAllText(Path.Combine(_folder, "notes.txt"), "not an image");
			NCamera camera = (NCamera)GetDevice(NDeviceType.Camera, _folder);
			int previewed = 0;
			camera.Preview += delegate(object sender, NCameraPreviewEventArgs e) { previewed = (int)e.Image.Width; };

			int[] widths = new int[3];
			for (int i = 0; i < widths.Length; i++)
			{
				using (NImage image = camera.Capture())
				{
					widths[i] = (int)image.Width;
					Assert.Equal(widths[i], previewed);
				}
			}
			Assert.Equal(new[] { 10, 20, 10 }, widths);
		}

		[Fact]
		public void CancelEndsAWaitingCaptureWithTheCancelledStatus()
		{
			NFScanner scanner = (NFScanner)GetDevice(NDeviceType.FingerScanner, _folder);
			NBiometricStatus status = NBiometricStatus.Ok;
			NImage image = null;
			Thread capture = new Thread(() => image = scanner.Capture(NFImpressionType.LiveScanPlain, NFPosition.RightThumb, null, true, -1, out status));
			capture.Start();
			Assert.False(capture.Join(300));

			scanner.Cancel();
			Assert.True(capture.Join(5000));
			Assert.Null(image);
			Assert.Equal(NBiometricStatus.Canceled, status);
			scanner.EndSequence();
		}

		[Fact]
		public void NoDeviceWithoutAFolder()
		{
			Assert.Null(GetDevice(NDeviceType.Microphone, null));
			Assert.Null(GetDevice(NDeviceType.Microphone, Path.Combine(_folder, "missing")));
			Assert.IsType<NMicrophone>(GetDevice(NDeviceType.Microphone, _folder));
		}
	}
}
