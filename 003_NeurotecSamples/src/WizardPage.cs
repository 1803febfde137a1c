using System.Windows.Forms;

namespace Neurotec.Samples
{
	/// <summary>
	/// A page of WizardForm. The wizard only shows and hides its pages, so the page raises
	/// PageOpened and PageClosed itself when it is shown and hidden.
	/// </summary>
	public class WizardPage : UserControl
	{
		public delegate void WizardPageOpenEvent(WizardPage page, bool prevPageCanceled);
		public delegate void WizardPageCloseEvent(WizardPage page);

		protected internal WizardForm _wizard;
		private bool _opened;

		public WizardPage()
		{
		}

		public event WizardPageOpenEvent PageOpened;
		public event WizardPageCloseEvent PageClosed;

		public string PageName { get; set; }

		public string Title { get; set; }

		public bool PrevPageCancelClicked { get; set; }

		public int PageNumber
		{
			get { return _wizard == null ? -1 : _wizard.IndexOfPage(Name); }
		}

		protected override void SetVisibleCore(bool value)
		{
			base.SetVisibleCore(value);
			if (value && !_opened && _wizard != null && _wizard.GetCurrentPage() == this)
			{
				_opened = true;
				if (PageOpened != null) PageOpened(this, PrevPageCancelClicked);
			}
			else if (!value && _opened)
			{
				_opened = false;
				if (PageClosed != null) PageClosed(this);
			}
		}

		// Closing the wizard disposes the page it shows without hiding it: the page is closed then.
		protected override void Dispose(bool disposing)
		{
			if (disposing && _opened)
			{
				_opened = false;
				if (PageClosed != null) PageClosed(this);
			}
			base.Dispose(disposing);
		}
	}
}
