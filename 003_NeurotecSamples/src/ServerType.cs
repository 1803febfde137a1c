using System.Windows.Forms;

namespace Neurotec.Samples
{
	public enum ServerType
	{
		NServer,
		NClusterServer
	}
}
