namespace Neurotec.Samples.Irises
{
	/// <summary>The Irises files name the shared helpers through this namespace.</summary>
	public class Utilities : Neurotec.Samples.Utilities
	{
	}
}
