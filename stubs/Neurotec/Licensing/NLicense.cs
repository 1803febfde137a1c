// Stand-in for the maker's SDK (see README, "Stand-ins"): the licence service is not here, so no component is activated.
namespace Neurotec.Licensing
{
	public static class NLicense
	{
		public static bool IsComponentActivated(string name)
		{
			return false;
		}
	}
}
