// Stand-in for the cluster client library (see README, "Stand-ins").
namespace Neurotec.Cluster
{
	public class NodeInfo
	{
		public int id;
	}
}
