// Stand-in for the cluster client library (see README, "Stand-ins").
namespace Neurotec.Cluster
{
	public enum ClusterTaskMode
	{
		Normal = 0,
		Details,
		First
	}
}
