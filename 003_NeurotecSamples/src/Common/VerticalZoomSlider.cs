/*
 * Vertical form of HorizontalZoomSlider, with its own designer layout.
 */
using System.Windows.Forms;

namespace Neurotec.Samples.Common
{
	public partial class VerticalZoomSlider : HorizontalZoomSlider
	{
		public VerticalZoomSlider()
		{
			InitializeComponent();
		}
	}
}
