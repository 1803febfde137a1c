// Stand-in for the cluster client library (see README, "Stand-ins").
namespace Neurotec.Cluster
{
	public enum ClusterInsertDeleteStatus
	{
		Success = 0,
		AlreadyExists,
		NotFound,
		InvalidTemplate
	}
}
