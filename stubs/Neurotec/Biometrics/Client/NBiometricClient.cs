// Stand-in for the maker's SDK (see README, "Stand-ins"): the wizard imports this namespace but calls nothing in it.
namespace Neurotec.Biometrics.Client
{
	public static class NBiometricClient
	{
	}
}
