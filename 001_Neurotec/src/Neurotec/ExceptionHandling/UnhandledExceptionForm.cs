/*
 * A dialog whose controls and layout all come from InitializeComponent.
 */
using System.Windows.Forms;

namespace Neurotec.ExceptionHandling
{
	public partial class UnhandledExceptionForm : Form
	{
		public UnhandledExceptionForm()
		{
			InitializeComponent();
		}
	}
}
