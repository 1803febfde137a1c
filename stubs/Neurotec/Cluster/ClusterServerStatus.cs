// Stand-in for the cluster client library (see README, "Stand-ins").
namespace Neurotec.Cluster
{
	public class ClusterServerStatus
	{
		public bool running;
		public int templateCount;
	}
}
