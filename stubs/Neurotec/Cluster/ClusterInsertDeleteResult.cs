// Stand-in for the cluster client library (see README, "Stand-ins").
namespace Neurotec.Cluster
{
	public enum ClusterInsertDeleteResult
	{
		NotReady = 0,
		Working,
		Success,
		Error,
		PartialSuccess
	}
}
