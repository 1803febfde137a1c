// Stand-in for the cluster client library (see README, "Stand-ins"): one match of a matching task.
namespace Neurotec.Cluster
{
	public class ClusterResults
	{
		public string id;
		public int similarity;
		// Saved NMatchingDetails; empty unless the task ran in ClusterTaskMode.Details.
		public byte[] md;
	}
}
