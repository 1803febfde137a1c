/*
 * Lists two server kinds: NServer and NClusterServer.
 */
namespace Neurotec.Samples
{
	public enum ServerType
	{
		NServer,
		NClusterServer
	}
}
