// Stand-in for the maker's SDK (see README, "Stand-ins"): the format of PCM sound.
namespace Neurotec.Media
{
	public sealed class NAudioFormat
	{
		public NAudioFormat(int sampleRate, int channels, int bitsPerSample)
		{
			SampleRate = sampleRate;
			Channels = channels;
			BitsPerSample = bitsPerSample;
		}

		public int SampleRate { get; private set; }
		public int Channels { get; private set; }
		public int BitsPerSample { get; private set; }
	}
}
