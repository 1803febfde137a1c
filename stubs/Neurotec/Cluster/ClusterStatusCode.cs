// Stand-in for the cluster client library (see README, "Stand-ins").
namespace Neurotec.Cluster
{
	public enum ClusterStatusCode
	{
		Ok = 0,
		CommunicationError,
		InvalidPacket,
		UnknownTask,
		UnknownNode,
		DatabaseError
	}
}
