/*
 * Hosts an ordered list of WizardPage controls and shows one at a time in a panel, beside a tree
 * of page names and Prev, Next, Cancel and Settings buttons. Button clicks first raise optional
 * events whose out flag can veto the step, then move the current index through ShowPage, which
 * swaps the panel contents and refreshes the title and tree. The current index stays -1 until
 * Start shows page 0 and opens the modal dialog. Inserts and removals shift it so it keeps
 * pointing at the same page. Closing runs through Wizard_FormClosing, which asks for confirmation,
 * raises ClickCancel, then calls CancelPage to either jump to a named cancel page or close.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Neurotec.Gui;

namespace Neurotec.Samples
{
	public class WizardForm : Form
	{
		/// <summary>
		/// Handlers set cancel to true to stop the step that follows the event; with several
		/// subscribers only the last handler's out value is seen.
		/// </summary>
		public delegate void WizardButtonClickEvent(object sender, EventArgs e, out bool cancel);

		/// <summary>
		/// Set by CancelPage just before Close, so the FormClosing it triggers returns at once
		/// instead of asking again; Start resets it.
		/// </summary>
		private bool _btnCancelClick;

		private IContainer components = null;
		private Panel pagePanel;
		private TreeView tvPages;
		protected Panel panel1;
		protected Button btnSettings;
		protected Button btnCancel;
		protected Button btnNext;
		protected Button btnPrev;
		protected GroupBox groupBox1;
		protected PictureBox pbLogo;
		protected Label labelTitle;

		/// <summary>
		/// Page order here is also the tree node order, so a page index doubles as a node index.
		/// </summary>
		private readonly System.Collections.Generic.List<WizardPage> _pages = new System.Collections.Generic.List<WizardPage>();

		private int _currentPage = -1;

		/// <summary>
		/// One-shot target for the next Prev click; -1 means plain step back.
		/// </summary>
		private int _previousButtonPage = -1;

		#region Construction

		public WizardForm()
		{
			InitializeComponent();
		}

		public WizardForm(params WizardPage[] pages)
		{
			InitializeComponent();

			// Under Mono the Cancel button stops closing the dialog by itself; btnCancel_Click
			// runs the closing checks and sets Cancel only if they pass.
			if (SampleSettingsProvider.IsMonoRuntime)
			{
				this.btnCancel.Click += this.btnCancel_Click;
				this.btnCancel.DialogResult = DialogResult.None;
			}

			foreach (WizardPage page in pages)
			{
				page._wizard = this;
				page.Visible = false;
				_pages.Add(page);
			}
		}

		#endregion

		#region Public properties

		[Category("Wizard")]
		public int PageCount
		{
			get { return _pages.Count; }
		}

		[Category("Wizard")]
		public int CurrentPageNumber
		{
			get { return _currentPage; }
		}

		[Category("Wizard buttons")]
		public bool ButtonNextEnabled
		{
			get { return btnNext.Enabled; }
			set { btnNext.Enabled = value; }
		}

		[Category("Wizard buttons")]
		public bool ButtonPreviousEnabled
		{
			get { return btnPrev.Enabled; }
			set { btnPrev.Enabled = value; }
		}

		[Category("Wizard buttons")]
		public bool ButtonCancelEnabled
		{
			get { return btnCancel.Enabled; }
			set { btnCancel.Enabled = value; }
		}

		[Category("Wizard buttons")]
		public bool ButtonSettingsEnabled
		{
			get { return btnSettings.Enabled; }
			set { btnSettings.Enabled = value; }
		}

		#endregion

		#region Public events

		[Category("Wizard events")]
		public event WizardButtonClickEvent ClickNext;

		[Category("Wizard events")]
		public event WizardButtonClickEvent ClickPrev;

		[Category("Wizard events")]
		public event WizardButtonClickEvent ClickCancel;

		[Category("Wizard events")]
		public event EventHandler ClickSettings;

		#endregion

		#region Event handlers

		/// <summary>
		/// DialogResult stays None while the checks run so the modal dialog does not close early;
		/// setting Cancel afterwards is what ends ShowDialog.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			FormClosingEventArgs args = new FormClosingEventArgs(CloseReason.UserClosing, false);
			this.DialogResult = DialogResult.None;
			Wizard_FormClosing(this, args);
			if (args.Cancel)
				return;
			this.DialogResult = DialogResult.Cancel;
		}

		private void btnPrev_Click(object sender, EventArgs e)
		{
			if (this.ClickPrev != null)
			{
				bool cancel;
				ClickPrev(sender, e, out cancel);
				if (cancel) return;
			}

			OnWizardAction(WizardAction.Previous);
		}

		private void btnNext_Click(object sender, EventArgs e)
		{
			if (this.ClickNext != null)
			{
				bool cancel;
				ClickNext(sender, e, out cancel);
				if (cancel) return;
			}

			OnWizardAction(WizardAction.Next);
		}

		private void btnSettings_Click(object sender, EventArgs e)
		{
			if (this.ClickSettings != null)
			{
				ClickSettings(sender, e);
			}
		}

		/// <summary>
		/// Skipped before Start because Nodes[-1] would throw; otherwise every node is rebuilt on
		/// each show, insert or remove.
		/// </summary>
		private void UpdatePageList()
		{
			if (_currentPage == -1)
				return;

			tvPages.BeginUpdate();
			try
			{
				tvPages.Nodes.Clear();

				foreach (WizardPage page in _pages)
				{
					TreeNode node = new TreeNode(page.PageName);
					tvPages.Nodes.Add(node);
				}
				tvPages.SelectedNode = tvPages.Nodes[this.CurrentPageNumber];
			}
			finally
			{
				tvPages.EndUpdate();
			}
		}

		/// <summary>
		/// The tree is owner-drawn: the selected node gets inverted menu colours and each name is
		/// centred.
		/// </summary>
		private void tvPages_DrawNode(object sender, DrawTreeNodeEventArgs e)
		{
			Graphics g = e.Graphics;
			TreeNode node = e.Node;
			bool isSelected = (e.State & TreeNodeStates.Selected) == TreeNodeStates.Selected;
			Color backColor = isSelected ? SystemColors.MenuHighlight : SystemColors.MenuBar;
			using (Brush boundsBrush = new System.Drawing.SolidBrush(backColor))
			{
				g.FillRectangle(boundsBrush, e.Bounds);
			}
			using (Brush textBrush = new System.Drawing.SolidBrush(isSelected ? SystemColors.MenuBar : SystemColors.MenuText))
			{
				var sf = new System.Drawing.StringFormat();
				sf.Alignment = System.Drawing.StringAlignment.Center;
				g.DrawString(node.Text, tvPages.Font, textBrush, e.Bounds, sf);
			}
		}

		/// <summary>
		/// Vetoes any selection except the current page's node, so clicking the tree never
		/// navigates.
		/// </summary>
		private void tvPages_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
			if (e.Node != null && e.Node.Index == CurrentPageNumber)
				return;

			e.Cancel = true;
		}

		/// <summary>
		/// Also reached from btnCancel_Click with synthetic args. Confirmation is asked only while
		/// Prev or Next is enabled; a ClickCancel veto keeps the form open.
		/// </summary>
		private void Wizard_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (_btnCancelClick) return;
			if (btnPrev.Enabled || btnNext.Enabled)
			{
				if (!Utilities.ShowQuestion("Exit wizard?"))
				{
					e.Cancel = true;
					return;
				}
			}

			if (this.ClickCancel != null)
			{
				bool cancel;
				ClickCancel(sender, e, out cancel);
				if (cancel)
				{
					e.Cancel = true;
					return;
				}
			}

			// CancelPage returns false when it redirects to a cancel page, which keeps the form
			// open on that page.
			e.Cancel = !CancelPage();
		}

		private void pbLogo_DoubleClick(object sender, EventArgs e)
		{
			AboutBox.Show(this);
		}

		private void OnWizardAction(WizardAction action)
		{
			if (action == WizardAction.Cancel)
				CancelPage();
			if (action == WizardAction.Next)
				ShowNext();
			if (action == WizardAction.Previous)
				ShowPrev();
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Example: current page 2, insert at 1, current becomes 3, still the same page. An index
		/// equal to the count appends.
		/// </summary>
		public void InsertPage(int index, WizardPage page)
		{
			page._wizard = this;
			page.Visible = false;
			_pages.Insert(index, page);
			if (index <= _currentPage)
				_currentPage++;
			UpdatePageList();
		}

		public int AddPage(WizardPage page)
		{
			InsertPage(_pages.Count, page);
			return _pages.Count - 1;
		}

		/// <summary>
		/// Throws if already started or there are no pages; ShowDialog blocks until the wizard
		/// closes.
		/// </summary>
		public void Start()
		{
			if (_currentPage != -1 || _pages.Count == 0)
				throw new System.InvalidOperationException();

			_btnCancelClick = false;
			ShowPage(0, false);
			ShowDialog();
		}

		/// <summary>
		/// On the last page the index runs past the end and ShowPage throws.
		/// </summary>
		public void ShowNext()
		{
			ShowPage(_currentPage + 1, false);
		}

		/// <summary>
		/// Throws on page 0 even when a Prev target is set; a set target is used once, then
		/// cleared.
		/// </summary>
		public void ShowPrev()
		{
			if (_currentPage == 0)
				throw new System.InvalidOperationException();

			if (_previousButtonPage >= 0)
			{
				ShowPage(_previousButtonPage, false);
				_previousButtonPage = -1;
				return;
			}
			ShowPage(_currentPage - 1, false);
		}

		/// <summary>
		/// If CancelButtonWizardPage is non-empty, that named page is shown with canceled set and
		/// false is returned; otherwise the form closes, the index resets to -1 and true is
		/// returned.
		/// </summary>
		public bool CancelPage()
		{

			if (WizardData.CancelButtonWizardPage != "")
			{
				ShowPage(WizardData.CancelButtonWizardPage, true);
				return false;
			}

			_btnCancelClick = true;
			Close();
			_currentPage = -1;
			return true;
		}

		/// <summary>
		/// Out-of-range indexes throw before anything changes. The old page is hidden, the panel
		/// gets only the new page, and the Cancel button reads Close on the last page (4 pages,
		/// index 3).
		/// </summary>
		internal void ShowPage(int index, bool canceled)
		{
			if (index < 0 || index >= _pages.Count)
				throw new System.InvalidOperationException();
			WizardPage currentPage = GetCurrentPage();
			if (currentPage != null)
				currentPage.Visible = false;

			_currentPage = index;
			UpdatePageList();
			pagePanel.Controls.Clear();
			currentPage = GetCurrentPage();
			currentPage.PrevPageCancelClicked = canceled;
			pagePanel.Controls.Add(currentPage);
			currentPage.Dock = System.Windows.Forms.DockStyle.Fill;
			string titleStr = "";
			switch (WizardData.Scenario)
			{
				case WizardScenario.Enroll: titleStr = "Enrollment: "; break;
				case WizardScenario.Identify: titleStr = "Matching: "; break;
				case WizardScenario.Verify: titleStr = "Verification: "; break;
			}
			this.Text = titleStr + _pages[index].Title;
			labelTitle.Text = _pages[index].Title;
			btnCancel.Text = (index + 1) == _pages.Count ? "Close" : "Cancel";
			currentPage.Visible = true;
		}

		/// <summary>
		/// An unknown name yields -1, so ShowPage throws InvalidOperationException.
		/// </summary>
		internal void ShowPage(string name, bool canceled)
		{
			ShowPage(IndexOfPage(name), canceled);
		}

		#endregion

		#region Info

		/// <summary>
		/// Returns null before Start or after CancelPage closes the form.
		/// </summary>
		public WizardPage GetCurrentPage()
		{
			if (_currentPage < 0 || _currentPage >= _pages.Count)
				return null;

			return _pages[_currentPage];
		}

		/// <summary>
		/// No range check; the list itself throws on a bad index.
		/// </summary>
		public WizardPage GetPage(int index)
		{
			return _pages[index];
		}

		#endregion

		#region Page operations

		/// <summary>
		/// Example: current 3, remove 1, current becomes 2.
		/// </summary>
		public void RemovePage(int index)
		{
			if (index == _currentPage)
				throw new InvalidOperationException("Cannot remove current step");

			_pages.RemoveAt(index);
			if (index < _currentPage)
				_currentPage--;

			UpdatePageList();
		}

		/// <summary>
		/// Looks the name up again after each removal, since indexes shift, until no page matches;
		/// throws if a match is the current page.
		/// </summary>
		public void RemovePage(string name)
		{
			int index;
			do
			{
				index = IndexOfPage(name);
				if (index != -1) RemovePage(index);
			} while (index != -1);
		}

		/// <summary>
		/// Matches the control Name, not PageName, and returns the first hit or -1.
		/// </summary>
		public int IndexOfPage(string name)
		{
			for (int index = 0; index < _pages.Count; index++)
			{
				if (_pages[index].Name == name) return index;
			}
			return -1;
		}

		public bool InsertAfterPage(string name, WizardPage page)
		{
			int index = IndexOfPage(name);
			if (index == -1)
			{
				return false;
			}

			InsertPage(index + 1, page);
			return true;
		}

		/// <summary>
		/// Not validated here; a bad index throws in ShowPage at the next Prev click.
		/// </summary>
		public void SetPreviousButtonPage(int index)
		{
			_previousButtonPage = index;
		}

		public bool ContainsPage(string name)
		{
			return IndexOfPage(name) != -1;
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// btnCancel is the form's CancelButton with DialogResult.Cancel, so a click or Esc closes
		/// the dialog through Wizard_FormClosing unless the Mono branch changed it.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(WizardForm));
			this.pagePanel = new Panel();
			this.tvPages = new TreeView();
			this.panel1 = new Panel();
			this.btnSettings = new Button();
			this.btnCancel = new Button();
			this.btnNext = new Button();
			this.btnPrev = new Button();
			this.groupBox1 = new GroupBox();
			this.pbLogo = new PictureBox();
			this.labelTitle = new Label();
			this.panel1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((ISupportInitialize)(this.pbLogo)).BeginInit();
			this.SuspendLayout();
			// 
			// pagePanel
			// 
			this.pagePanel.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			this.pagePanel.Location = new Point(150, 59);
			this.pagePanel.Name = "pagePanel";
			this.pagePanel.Size = new Size(711, 484);
			this.pagePanel.TabIndex = 2;
			// 
			// tvPages
			// 
			this.tvPages.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left)));
			this.tvPages.DrawMode = TreeViewDrawMode.OwnerDrawAll;
			this.tvPages.HideSelection = false;
			this.tvPages.Location = new Point(0, 0);
			this.tvPages.Name = "tvPages";
			this.tvPages.Size = new Size(150, 573);
			this.tvPages.TabIndex = 3;
			this.tvPages.DrawNode += new DrawTreeNodeEventHandler(this.tvPages_DrawNode);
			this.tvPages.BeforeSelect += new TreeViewCancelEventHandler(this.tvPages_BeforeSelect);
			// 
			// panel1
			// 
			this.panel1.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
			this.panel1.BackColor = SystemColors.Control;
			this.panel1.Controls.Add(this.btnSettings);
			this.panel1.Controls.Add(this.btnCancel);
			this.panel1.Controls.Add(this.btnNext);
			this.panel1.Controls.Add(this.btnPrev);
			this.panel1.Location = new Point(150, 545);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(710, 28);
			this.panel1.TabIndex = 10;
			// 
			// btnSettings
			// 
			this.btnSettings.Location = new Point(3, 2);
			this.btnSettings.Name = "btnSettings";
			this.btnSettings.Size = new Size(75, 23);
			this.btnSettings.TabIndex = 4;
			this.btnSettings.Text = "Settings";
			this.btnSettings.UseVisualStyleBackColor = true;
			this.btnSettings.Click += new EventHandler(this.btnSettings_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(625, 2);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnNext
			// 
			this.btnNext.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.btnNext.Location = new Point(465, 2);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new Size(75, 23);
			this.btnNext.TabIndex = 1;
			this.btnNext.Text = "&Next >";
			this.btnNext.UseVisualStyleBackColor = true;
			this.btnNext.Click += new EventHandler(this.btnNext_Click);
			// 
			// btnPrev
			// 
			this.btnPrev.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.btnPrev.Location = new Point(384, 2);
			this.btnPrev.Name = "btnPrev";
			this.btnPrev.Size = new Size(75, 23);
			this.btnPrev.TabIndex = 0;
			this.btnPrev.Text = "< Pre&v";
			this.btnPrev.UseVisualStyleBackColor = true;
			this.btnPrev.Click += new EventHandler(this.btnPrev_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.pbLogo);
			this.groupBox1.Controls.Add(this.labelTitle);
			this.groupBox1.Location = new Point(153, -3);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(705, 61);
			this.groupBox1.TabIndex = 9;
			this.groupBox1.TabStop = false;
			// 
			// pbLogo
			// 
			this.pbLogo.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.pbLogo.Image = ((Image)(resources.GetObject("pbLogo.Image")));
			this.pbLogo.Location = new Point(573, 10);
			this.pbLogo.Margin = new Padding(1);
			this.pbLogo.Name = "pbLogo";
			this.pbLogo.Size = new Size(128, 48);
			this.pbLogo.SizeMode = PictureBoxSizeMode.Zoom;
			this.pbLogo.TabIndex = 8;
			this.pbLogo.TabStop = false;
			this.pbLogo.DoubleClick += new EventHandler(this.pbLogo_DoubleClick);
			// 
			// labelTitle
			// 
			this.labelTitle.AutoSize = true;
			this.labelTitle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(186)));
			this.labelTitle.Location = new Point(6, 25);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new Size(38, 20);
			this.labelTitle.TabIndex = 6;
			this.labelTitle.Text = "Title";
			// 
			// WizardForm
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(861, 572);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.tvPages);
			this.Controls.Add(this.pagePanel);
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Name = "WizardForm";
			this.Text = "WizardPage";
			this.FormClosing += new FormClosingEventHandler(this.Wizard_FormClosing);
			this.panel1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((ISupportInitialize)(this.pbLogo)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	};

	/// <summary>
	/// Requests dispatched by OnWizardAction to CancelPage, ShowNext or ShowPrev.
	/// </summary>
	internal enum WizardAction
	{
		Next,
		Previous,
		Cancel
	}
}
