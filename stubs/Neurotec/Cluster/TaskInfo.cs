// Stand-in for the cluster client library (see README, "Stand-ins").
namespace Neurotec.Cluster
{
	public class TaskInfo
	{
		public int taskId;
		public int progress;
		public int templatesFound;
	}
}
