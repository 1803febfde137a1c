/*
 * Collects fingerprint records for a template from a live scanner, from image files or from a
 * ten-print card dialog, and hands them to WizardData.NewFingers when the wizard moves on. The
 * chosen Scenario decides which positions FingerSelector shows, and ScanList walks through them
 * one at a time. Scanner capture runs on one of two BackgroundWorkers, and file loading runs
 * through LongTaskForm. Both paths send each image through ExtractDoWork, which segments
 * multi-finger slaps and extracts templates. LocalMatcher then checks the results for duplicates
 * and for mismatches between rolled and plain prints. Shared state (_currentScenario, _fromFile,
 * _isCapturing, _unscanned, _selectedDevice) ties the handlers together; PageOpened subscribes the
 * device and wizard events and PageClosed removes them.
 */
namespace Neurotec.Samples.Fingers
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using Neurotec.Biometrics;
    using Neurotec.Biometrics.Gui;
    using Neurotec.Biometrics.Tools;
    using Neurotec.Devices;
    using Neurotec.Gui;
    using Neurotec.Licensing;
    using Neurotec.Images;
    using Neurotec.Images.Gui;
    using Neurotec.Samples.Common;

    public class AddFingerprintsPage : WizardPage
    {
        /// <summary>
        /// Supplies the display text for Scenario values in cbScenario. It converts only to string:
        /// it looks up the enum field named by the value and returns that field's Description
        /// attribute, or the bare name if the field has none.
        /// </summary>
        private class ScenarioConverter : TypeConverter
        {

            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                return sourceType.Equals(typeof(Scenario));
            }

            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                return destinationType.Equals(typeof(string));
            }

            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                string svalue = value.ToString();
                // GetField needs a single field name, and value.ToString() gives one here because
                // every value placed in cbScenario is a declared member of Scenario.
                object[] objArr = value.GetType().GetField(svalue).GetCustomAttributes(typeof(DescriptionAttribute), false);
                return objArr.Length > 0 ? ((DescriptionAttribute)objArr[0]).Description : svalue;
            }
        }

        /// <summary>
        /// Scenario is a bit set. Bit 1 marks the unknown-finger scenarios: PlainFinger is 3 and
        /// RolledFinger is 5, so IsFlagsSet(x, UnknownFingers) is true only for UnknownFingers,
        /// PlainFinger and RolledFinger. The combined scenarios OR their parts together:
        /// RolledPlusSlaps is 16 | 32 = 48, so IsOneOfFlagsSet(48, Slaps, Slaps2Thumbs) is true
        /// because 48 &amp; 32 == 32.
        /// </summary>
        [TypeConverter(typeof(ScenarioConverter))]
        private enum Scenario
        {
            [Description("None")]
            None = 0,
            [Description("Unknown finger")]
            UnknownFingers = 1,
            [Description("Unknown plain finger")]
            PlainFinger = 1 | 1 << 1,
            [Description("Unknown rolled finger")]
            RolledFinger = 1 | 1 << 2,
            [Description("All plain fingers")]
            AllPlainFingers = 1 << 3,
            [Description("All Rolled fingers")]
            AllRolledFingers = 1 << 4,
            [Description("4-4-2")]
            Slaps = 1 << 5, // 32
            [Description("4-4-1-1")]
            Slaps2Thumbs = 1 << 6, // 64
            [Description("Rolled fingers + 4-4-2")]
            RolledPlusSlaps = 1 << 4 | 1 << 5, // 16 + 32
            [Description("Rolled fingers + 4-4-1-1")]
            RolledPlusSlaps2Thumbs = 1 << 4 | 1 << 6, // 16 + 64
        }

        /// <summary>
        /// A cursor over the positions FingerSelector currently shows. Every move highlights only
        /// the current finger. The finger list is taken from the selector when the ScanList is
        /// built, so a new ScanList is needed after the selector's Mode changes;
        /// HighlightFirstFinger and btnCapture_Click create one for this reason.
        /// </summary>
        private class ScanList
        {
            private Finger current;
            private FingerSelector fs;
            private List<Finger> allFingers;

            public ScanList(FingerSelector selector)
            {
                this.fs = selector;
                this.allFingers = GetFingerList();
            }

            /// <summary>
            /// Builds the visiting order from the selector's Mode bits. When both the Fingers and
            /// Slaps bits are set, the single fingers come first and the slap positions after them,
            /// so in the combined scenarios the rolled prints are captured before the slaps.
            /// </summary>
            private List<Finger> GetFingerList()
            {
                List<Finger> result = new List<Finger>();
                if ((this.fs.Mode & SelectorCtrlMode.Fingers) == SelectorCtrlMode.Fingers)
                    foreach (Finger f in this.fs.Fingers)
                        result.Add(f);

                if ((this.fs.Mode & SelectorCtrlMode.Slaps) == SelectorCtrlMode.Slaps)
                    foreach (Finger f in this.fs.Slaps)
                        result.Add(f);

                return result;
            }

            /// <summary>
            /// Requires current to be non-null; each caller sets current to a real finger before
            /// calling this.
            /// </summary>
            private void HighlightCurrentOnly()
            {
                this.fs.ClearHighlights();
                this.current.Highlight = true;
            }

            public void MoveToFinger(Finger finger)
            {
                current = finger;
                HighlightCurrentOnly();
            }

            /// <summary>
            /// Advances like MoveToNextFinger but also passes over fingers that already hold a
            /// record or are not selected. Running past the end leaves Current null and returns
            /// false, and that null ends the capture loop in bwCapture_DoWork.
            /// </summary>
            public bool MoveToNextSelectedNotEnrolled()
            {
                while (MoveToNextFinger())
                {
                    if (current == null)
                        return false;

                    if (!current.IsEnrolled && current.Selected)
                        return true;
                }
                return false;
            }

            public bool MoveToNextFinger()
            {
                // With no current finger the search starts at index 0 (-1 + 1), so a new ScanList
                // lands on the first finger that is not amputated.
                int curIndex = current != null ? this.allFingers.IndexOf(current) : -1;
                for (int i = curIndex + 1; i < this.allFingers.Count; i++)
                {
                    Finger finger = this.allFingers[i];
                    if (finger.Amputated)
                        continue;

                    current = finger;
                    HighlightCurrentOnly();
                    return true;
                }
                // Falling off the end clears current. This differs from MoveToPrevFinger, which
                // leaves current unchanged when it fails. For example, with fingers [A, B
                // amputated, C]: from A the cursor moves to C; from C it becomes null.
                current = null;
                return false;
            }

            public void MoveToLastFinger()
            {
                // Used by btnNext_Click in file mode to park on the final entry after
                // MoveToNextFinger has run off the end and cleared current.
                MoveToFinger(allFingers[allFingers.Count - 1]);
            }

            public bool MoveToPrevFinger()
            {
                // When current is null, curIndex is -1, so the loop starts at -2, never runs, and
                // the method returns false.
                int curIndex = current != null ? this.allFingers.IndexOf(current) : -1;
                for (int i = curIndex - 1; i >= 0; i--)
                {
                    Finger finger = this.allFingers[i];
                    if (finger.Amputated)
                        continue;

                    current = finger;
                    HighlightCurrentOnly();
                    return true;

                }
                return false;
            }

            public Finger Current
            {
                get
                {
                    return current;
                }
            }
        }

        /// <summary>
        /// A bag of values passed through LongTaskForm into ExtractDoWork and back. Callers fill
        /// Image, Position, MissingPositions and Impression. ExtractDoWork fills OriginalImage and
        /// Records and, for multi-finger positions, Segments, SegmentedImages and
        /// SegmentedOriginalImages; these segment arrays are indexed in step with Records.
        /// SetRecordFromContext uses a null Segments to tell a single print from a slap.
        /// </summary>
        private class ExtractTaskContext
        {
            private NFImpressionType _impression;
            private Neurotec.Biometrics.NFRecord[] _records;
            private NFPosition _position;
            private NFPosition[] _missingPositions;
            private NGrayscaleImage _image;
            private NImage _originalImg;
            private NGrayscaleImage[] _segmentedImages;
            private NImage[] _segmentedOriginalImages;
            private NFSegment[] _segments;

            public NFImpressionType Impression
            {
                get { return _impression; }
                set { _impression = value; }
            }
            public Neurotec.Biometrics.NFRecord[] Records
            {
                get { return _records; }
                set { _records = value; }
            }
            public NFPosition Position
            {
                get { return _position; }
                set { _position = value; }
            }
            public NFPosition[] MissingPositions
            {
                get { return _missingPositions; }
                set { _missingPositions = value; }
            }
            public NGrayscaleImage Image
            {
                get { return _image; }
                set { _image = value; }
            }
            public NImage OriginalImage
            {
                get { return _originalImg; }
                set { _originalImg = value; }
            }
            public NGrayscaleImage[] SegmentedImages
            {
                get { return _segmentedImages; }
                set { _segmentedImages = value; }
            }
            public NImage[] SegmentedOriginalImages
            {
                get { return _segmentedOriginalImages; }
                set { _segmentedOriginalImages = value; }
            }
            public NFSegment[] Segments
            {
                get { return _segments; }
                set { _segments = value; }
            }
        }
        #region Private fields

        /// <summary>
        /// The worker that btnCapture_Click last started, either bwCapture or bwCaptureUnknown;
        /// CancelCapture waits on it.
        /// </summary>
        private BackgroundWorker _activeWorker;
        private LocalMatcher _localMatcher;
        private NFExtractor _extractor;
        private NFScanner _selectedDevice;
        private NDeviceManager _devMan;

        private Scenario _currentScenario = Scenario.None;
        private NFView _nfView;
        /// <summary>
        /// The capture or browse cursor. It stays null until HighlightFirstFinger or
        /// btnCapture_Click builds one, which is why btnLoadImage_Click tests it before use.
        /// </summary>
        private ScanList _unscanned;

        /// <summary>
        /// Set when no usable scanner is selected, either because it was removed or because none
        /// was chosen. It stays set until cbScanners_SelectedIndexChanged sees a real device and
        /// re-enables the options.
        /// </summary>
        private bool _unpluged = false;
        /// <summary>
        /// True while cbScenario holds an extra entry for the current scenario that the selected
        /// scanner does not support and capture is disabled. The entry is removed once the user
        /// picks another scenario.
        /// </summary>
        private bool _modeUnavailable;
        private bool _isCapturing = false;
        private bool _fromFile = false;
        /// <summary>
        /// Records that the current highlight came from mouse hover, so that leaving the finger
        /// removes only a highlight that hover added.
        /// </summary>
        private bool _mouseHighlight = false;
        /// <summary>
        /// Filled from the licence check in the constructor. It gates the slap scenarios and the
        /// ten-print source.
        /// </summary>
        private static bool _isFingerSegmentationActivated = false;
        #endregion

        /// <summary>
        /// The ten-print option is enabled here on platform alone; PageOpened later also requires
        /// the segmentation licence.
        /// </summary>
        public AddFingerprintsPage()
            : base()
        {
            this._devMan = Devices.Instance.FingerScanners;
            this.InitializeComponent();
            this.panelRecordView.Dock = DockStyle.Fill;
            this.panelScanView.Dock = DockStyle.Fill;
            this.openFileDialog.Filter = NImages.GetOpenFileFilterString(true, false);
            this._extractor = Tools.Extractor;
            this._localMatcher = LocalMatcher.Instance;
            _isFingerSegmentationActivated = NLicense.IsComponentActivated("Biometrics.FingerSegmentation");
            this.rbTenPrint.Enabled = (Environment.OSVersion.Platform != PlatformID.Unix) && (Environment.OSVersion.Platform != PlatformID.MacOSX);
            this.saveFileDialog.Filter = NImages.GetSaveFileFilterString();
        }

        #region View

        private void ViewRecord(FingerRecord record)
        {
            SetRecordViewMode(record);
        }

        private delegate void SetRecordViewModeDel(FingerRecord rec);
        /// <summary>
        /// Any thread may call this. Off the UI thread it re-posts itself with BeginInvoke and
        /// returns at once, so the view changes after the caller has moved on. It clears both
        /// panels and builds an NFView for the record in the inner panel. If the record's view is
        /// not an NFView, zoom and the original/result toggle stay disabled, but saving is still
        /// allowed because a record exists.
        /// </summary>
        private void SetRecordViewMode(FingerRecord rec)
        {
            if (this.splitContainer.InvokeRequired)
            {
                SetRecordViewModeDel del = new SetRecordViewModeDel(SetRecordViewMode);
                this.splitContainer.BeginInvoke(del, rec);
                return;
            }
            ClearViews();

            // View template
            if (rec != null)
            {
                this._nfView = rec.CreateView(this.panelRecordViewInner) as NFView; // finger view
                if (this._nfView != null)
                {
                    // Follows the cbOriginal checkbox so a new view opens in the same image mode
                    // the user last chose.
                    this._nfView.ShownImage = cbOriginal.Checked ? ShownImage.Original : ShownImage.Result;
                }
            }
            this.zoomSlider.Enabled = this._nfView != null;
            this.cbOriginal.Enabled = this._nfView != null;
            this.btnSaveImage.Enabled = rec != null;
            this.panelRecordView.Visible = true;
        }

        /// <summary>
        /// Shows the panel with the picture box used for live scanner previews and loaded files.
        /// Saving is enabled because btnSaveImage_Click can fall back to the bitmap in pbImage.
        /// </summary>
        private void SetPreviewMode()
        {
            if (pbImage.InvokeRequired)
            {
                MethodInvoker del = new MethodInvoker(SetPreviewMode);
                this.pbImage.BeginInvoke(del);
                return;
            }
            // Clear views
            ClearViews();
            this.panelScanView.Visible = true;
            btnSaveImage.Enabled = true;
        }

        /// <summary>
        /// Detaches the template and image from the old NFView before dropping the reference, and
        /// empties the inner panel that SetRecordViewMode fills.
        /// </summary>
        private void ClearViews()
        {
            this.panelScanView.Visible = false;
            this.panelRecordView.Visible = false;
            this.panelRecordViewInner.Controls.Clear();
            this.pbImage.Image = null;
            if (_nfView != null)
            {
                this._nfView.Template = null;
                this._nfView.Image = null;
                this._nfView = null;
                zoomSlider.Enabled = false;
            }
        }
        #endregion View

        #region Device handling

        /// <summary>
        /// Rebuilds the scanner list and keeps the previous device selected if it is still present,
        /// otherwise picks the first one. With no devices the selection stays at -1, and PageOpened
        /// takes that as a cue to switch the source to File. Setting a selection raises
        /// cbScanners_SelectedIndexChanged.
        /// </summary>
        private void ListAllDevices()
        {
            cbScanners.Items.Clear();
            foreach (NDevice d in this._devMan.Devices)
            {
                this.cbScanners.Items.Add(d);
            }
            if (this._selectedDevice != null && cbScanners.Items.Contains(this._selectedDevice))
            {
                cbScanners.SelectedItem = this._selectedDevice;
            }
            else if (cbScanners.Items.Count > 0)
            {
                cbScanners.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Device manager events can arrive off the UI thread, so the handler re-posts itself to
        /// the combo box's thread before touching its items.
        /// </summary>
        void devMan_DeviceAdded(object sender, NDeviceManagerDeviceEventArgs e)
        {
            if (this.cbScanners.InvokeRequired)
            {
                OnDeviceChange del = new OnDeviceChange(this.devMan_DeviceAdded);
                this.cbScanners.BeginInvoke(del, sender, e);
                return;
            }
            this.cbScanners.Items.Add(e.Device);
        }

        /// <summary>
        /// If the removed device is the selected one, the handler disables capture and options,
        /// warns the user, and clears the selection before removing the item. Setting SelectedIndex
        /// to -1 raises cbScanners_SelectedIndexChanged, which returns early because the selected
        /// item is then null.
        /// </summary>
        void devMan_DeviceRemoved(object sender, NDeviceManagerDeviceEventArgs e)
        {
            if (this.cbScanners.InvokeRequired)
            {
                OnDeviceChange del = new OnDeviceChange(this.devMan_DeviceRemoved);
                this.cbScanners.BeginInvoke(del, sender, e);

                return;
            }
            if (this._selectedDevice == e.Device)
            {
                this._unpluged = true;
                this.toolTipScanner.Show("Selected scanner unpluged. Please select other device", this.cbScanners, 0, (-this.cbScanners.Height * 2));
                this.gbOptions.Enabled = false;
                this.btnCapture.Enabled = false;
                this.cbScanners.SelectedIndex = -1;
                this._selectedDevice = null;
            }
            this.cbScanners.Items.Remove(e.Device);
        }
        #endregion Device

        #region Events

        void AddFingerprintsPage_PageOpened(WizardPage page, bool prevPageCanceled)
        {
            // These subscriptions last only while the page is open. PageClosed removes them using
            // new delegates for the same methods, which works because delegates with the same
            // target and method compare equal.
            this._devMan.DeviceAdded += new EventHandler<NDeviceManagerDeviceEventArgs>(devMan_DeviceAdded);
            this._devMan.DeviceRemoved += new EventHandler<NDeviceManagerDeviceEventArgs>(devMan_DeviceRemoved);

            _wizard.ClickNext += new WizardForm.WizardButtonClickEvent(wizard_ClickNext);
            _wizard.ClickCancel += new WizardForm.WizardButtonClickEvent(wizard_ClickCancel);
            _wizard.ClickPrev += new WizardForm.WizardButtonClickEvent(wizard_ClickPrev);
            _wizard.ClickSettings += new EventHandler(wizard_ClickSettings);

            _wizard.ButtonCancelEnabled = true;
            _wizard.ButtonNextEnabled = true;
            _wizard.ButtonPreviousEnabled = true;
            _wizard.ButtonSettingsEnabled = true;

            ListAllDevices();
            if (this.cbScanners.SelectedIndex == -1)
            {
                this.rbFiles.Checked = true;
            }

            // Clears the preview status labels left over from an earlier capture.
            this.labelFinger1.Text = this.labelFinger2.Text = this.labelFinger3.Text = this.labelFinger4.Text = this.labelStatus.Text = string.Empty;
            this.rbTenPrint.Enabled = _isFingerSegmentationActivated && (Environment.OSVersion.Platform != PlatformID.Unix) && (Environment.OSVersion.Platform != PlatformID.MacOSX);
        }

        void AddFingerprintsPage_PageClosed(WizardPage page)
        {
            this._devMan.DeviceAdded -= new EventHandler<NDeviceManagerDeviceEventArgs>(devMan_DeviceAdded);
            this._devMan.DeviceRemoved -= new EventHandler<NDeviceManagerDeviceEventArgs>(devMan_DeviceRemoved);

            _wizard.ClickNext -= new WizardForm.WizardButtonClickEvent(wizard_ClickNext);
            _wizard.ClickCancel -= new WizardForm.WizardButtonClickEvent(wizard_ClickCancel);
            _wizard.ClickPrev -= new WizardForm.WizardButtonClickEvent(wizard_ClickPrev);
            _wizard.ClickSettings -= new EventHandler(wizard_ClickSettings);
        }

        /// <summary>
        /// Stops any capture first. CancelCapture pumps messages until the worker stops, so
        /// FinishCapturing has already moved the captured records into enrolledFingers when they
        /// are copied. Segmented slap records are flattened into their per-finger records, so
        /// WizardData receives one record per finger rather than one per slap image.
        /// </summary>
        void wizard_ClickNext(object sender, EventArgs e, out bool cancel)
        {
            cancel = false;
            this.toolTipScenario.Hide(this.cbScenario);
            this.toolTipScanner.Hide(this.cbScanners);
            if (this._isCapturing)
                CancelCapture();

            WizardData.NewFingers.Clear();
            foreach (FingerRecord record in this.enrolledFingers.Records)
            {
                if (record is SegmentedFingerRecord)
                {
                    WizardData.NewFingers.AddRange(((SegmentedFingerRecord)record).SegmentedFingers);
                }
                else
                {
                    WizardData.NewFingers.Add(record);
                }
            }
        }

        private void wizard_ClickCancel(object sender, EventArgs e, out bool cancel)
        {
            cancel = false;
            this.toolTipScenario.Hide(this.cbScenario);
            this.toolTipScanner.Hide(this.cbScanners);
            if (this._isCapturing)
                CancelCapture();
        }

        private void wizard_ClickPrev(object sender, EventArgs e, out bool cancel)
        {
            cancel = false;
            this.toolTipScenario.Hide(this.cbScenario);
            this.toolTipScanner.Hide(this.cbScanners);
            if (this._isCapturing)
                CancelCapture();
        }

        private void wizard_ClickSettings(object sender, EventArgs e)
        {
            SettingsForm.ShowSettingsForm(this, SettingsForm.SettingsGroup.Extraction, "Fingerprints");
        }

        /// <summary>
        /// The FingerEvent comes from the menu's Tag, which ShowContextMenu set. With no inner
        /// finger, the whole position toggles; otherwise only that finger inside a slap toggles.
        /// After un-amputating, SelectAllFingers marks the position selected again. In file mode
        /// the browse cursor is rebuilt so it no longer rests on a finger that was just amputated.
        /// </summary>
        private void amputatedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FingerEvent fingerEvent = this.myContextMenuStrip.Tag as FingerEvent;
            if (fingerEvent.InnerFinger == null)
            {
                Finger f = fingerEvent.Finger;
                f.Amputated = !f.Amputated;
                if (!f.Amputated)
                {
                    this.SelectAllFingers(this._currentScenario);
                }

                if (this._fromFile != false)
                    HighlightFirstFinger();
            }
            else
            {
                fingerEvent.InnerFinger.Amputated = !fingerEvent.InnerFinger.Amputated;
                this.SelectAllFingers(this._currentScenario);
            }

        }

        /// <summary>
        /// Menu item 0 is the Amputated entry. Its check mark is set to the state of whichever
        /// finger, inner or whole, was clicked.
        /// </summary>
        private void ShowContextMenu(Finger finger, FingerEvent e)
        {
            ToolStripMenuItem tsmi = this.myContextMenuStrip.Items[0] as ToolStripMenuItem;
            if (e.InnerFinger == null)
            {
                tsmi.Checked = finger.Amputated;
                this.myContextMenuStrip.Show(this.fSelector, e.MouseEventArgs.Location);
            }
            else
            {
                tsmi.Checked = e.InnerFinger.Amputated;
                this.myContextMenuStrip.Show(this.fSelector, e.MouseEventArgs.Location);
            }

            this.myContextMenuStrip.Tag = e;
        }

        /// <summary>
        /// Decides which positions a click may move to. Slap positions are allowed in any scenario
        /// with the Slaps or Slaps2Thumbs bit; single fingers are allowed in any scenario except
        /// pure Slaps and Slaps2Thumbs. For example, RolledPlusSlaps (48) allows both, Slaps (32)
        /// allows only slaps, and AllPlainFingers (8) allows only fingers. Amputated positions are
        /// never allowed.
        /// </summary>
        private bool FingerCanBeSelected(Finger finger)
        {
            return (((IsOneOfFlagsSet(this._currentScenario, Scenario.Slaps, Scenario.Slaps2Thumbs) && finger.Owner == this.fSelector.Slaps)
                    || ((this._currentScenario != Scenario.Slaps)
                        && (this._currentScenario != Scenario.Slaps2Thumbs)
                        && (finger.Owner == this.fSelector.Fingers)
                        )
                    )
                   && !finger.Amputated);
        }

        /// <summary>
        /// While capturing, a left click on an allowed finger moves the sequence there and cancels
        /// the device capture in progress. bwCapture_DoWork then loops and reads the new Current.
        /// Outside capture, in scanner mode, any click opens the amputation menu. In file mode a
        /// left click shows that finger's record and switches the impression list between rolled
        /// and plain; other buttons open the menu.
        /// </summary>
        private void fSelector_FingerClick(object sender, FingerEvent e)
        {
            Finger finger = e.Finger;
            MouseEventArgs me = e.MouseEventArgs;
            if (this._isCapturing)
            {
                if (me.Button == MouseButtons.Left)
                {
                    if (!FingerCanBeSelected(finger)) return;
                    if (finger != this._unscanned.Current)
                    {
                        this._unscanned.MoveToFinger(finger);
                        CancelImageCapture();
                    }
                }
            }
            else
            {
                if (!_fromFile)
                {
                    ShowContextMenu(finger, e);
                    return;
                }

                if (me.Button == MouseButtons.Left)
                {
                    if (!FingerCanBeSelected(finger)) return;

                    this.enrolledFingers.SelectedIndex = -1;
                    this._mouseHighlight = false;
                    this._unscanned.MoveToFinger(finger);
                    ViewRecord(finger.Record);
                    SetImpressionsList(IsFingerRolled(finger));
                }
                else
                {
                    ShowContextMenu(finger, e);
                }
            }
        }

        /// <summary>
        /// Removes only a highlight that mouse enter added. In file mode it then re-highlights the
        /// cursor finger, because the hovered finger may have been that one.
        /// </summary>
        void fSelector_FingerMouseLeave(object sender, FingerEvent e)
        {
            if (!this._isCapturing)
            {
                Finger finger = e.Finger;
                if (this._mouseHighlight)
                {
                    finger.Highlight = false;
                    this._mouseHighlight = false;
                }
            }
            if (_fromFile && this._unscanned.Current != null)
            {
                this._unscanned.Current.Highlight = true;
            }
        }

        void fSelector_FingerMouseEnter(object sender, FingerEvent e)
        {
            if (!this._isCapturing)
            {
                Finger finger = e.Finger;
                if (!finger.Highlight)
                {
                    // Only reached when the finger was not highlighted, so this always sets the
                    // flag to true.
                    this._mouseHighlight = !finger.Highlight;
                    finger.Highlight = true;
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns the first impression type in the scanner's own order whose rolled state matches
        /// and which is not a palm type, or Unknown when there is none.
        /// </summary>
        private NFImpressionType GetImpressionType(NFScanner scanner, bool rolled)
        {
            foreach (NFImpressionType type in scanner.GetSupportedImpressionTypes())
            {
                if (NBiometricTypes.IsImpressionTypeRolled(type) == rolled && !NBiometricTypes.IsImpressionTypePalm(type)) return type;
            }
            return NFImpressionType.Unknown;
        }

        /// <summary>
        /// Builds the scenario list for scanner mode. PlainFinger and AllPlainFingers are always
        /// offered. Rolled variants need a rolled impression type. Slap variants need a four-finger
        /// position and the segmentation licence. For example, a licensed scanner with both
        /// abilities gets all eight scenarios, and a plain-only single-finger scanner gets two.
        /// </summary>
        private IEnumerable<Scenario> GetSupportedScenarios(NFScanner scanner)
        {
            bool rolledSupported = false;
            bool slapsSupported = false;
            foreach (NFPosition position in scanner.GetSupportedPositions())
            {
                if (NBiometricTypes.IsPositionFourFingers(position))
                {
                    slapsSupported = true;
                    break;
                }
            }
            foreach (NFImpressionType type in scanner.GetSupportedImpressionTypes())
            {
                if (NBiometricTypes.IsImpressionTypeRolled(type))
                {
                    rolledSupported = true;
                    break;
                }
            }
            List<Scenario> list = new List<Scenario>();
            list.Add(Scenario.PlainFinger);
            if (rolledSupported)
            {
                list.Add(Scenario.RolledFinger);
            }
            list.Add(Scenario.AllPlainFingers);
            if (rolledSupported)
            {
                list.Add(Scenario.AllRolledFingers);
            }
            if (slapsSupported && _isFingerSegmentationActivated)
            {
                list.Add(Scenario.Slaps);
                list.Add(Scenario.Slaps2Thumbs);
                if (rolledSupported)
                {
                    list.Add(Scenario.RolledPlusSlaps);
                    list.Add(Scenario.RolledPlusSlaps2Thumbs);
                }
            }
            return list;
        }

        /// <summary>
        /// Clearing the items changes the combo's selection, so callers detach
        /// cbScenario_SelectedIndexChanged around this call to keep fSelector from being cleared by
        /// the intermediate changes.
        /// </summary>
        private void SetSupportedScannerScenarios()
        {
            this.cbScenario.Items.Clear();
            if (this._selectedDevice != null)
            {
                foreach (Scenario scenario in this.GetSupportedScenarios(this._selectedDevice))
                {
                    this.cbScenario.Items.Add(scenario);
                }
            }
        }

        /// <summary>
        /// In the combined scenarios, single-finger positions are rolled and slap positions are
        /// plain. AllRolledFingers and RolledFinger are rolled throughout. Everything else, and a
        /// null finger, counts as plain.
        /// </summary>
        private bool IsFingerRolled(Finger finger)
        {
            if (finger == null) return false;

            if (_currentScenario == Scenario.RolledPlusSlaps
                || _currentScenario == Scenario.RolledPlusSlaps2Thumbs)
            {
                return finger.Owner != this.fSelector.Slaps;
            }

            if (_currentScenario == Scenario.AllRolledFingers
                || _currentScenario == Scenario.RolledFinger)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Exact-value test used to set the Is rolled checkbox when a scenario is chosen.
        /// </summary>
        private bool HasRolled(Scenario scenario)
        {
            switch (scenario)
            {
                case Scenario.RolledFinger:
                case Scenario.RolledPlusSlaps:
                case Scenario.RolledPlusSlaps2Thumbs:
                case Scenario.AllRolledFingers:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Does nothing for PlainFinger and RolledFinger, which hide the selector and have no
        /// positions to walk. Otherwise it builds a fresh cursor so it reflects the current Mode,
        /// puts it on the first finger that is not amputated, sets the impression list for that
        /// finger, and shows its record, or an empty view if there is none.
        /// </summary>
        private void HighlightFirstFinger()
        {
            fSelector.ClearHighlights();
            if (_currentScenario != Scenario.PlainFinger && _currentScenario != Scenario.RolledFinger)
            {
                this._unscanned = new ScanList(fSelector);
                this._unscanned.MoveToNextFinger();
                SetImpressionsList(IsFingerRolled(this._unscanned.Current));
                FingerRecord fr = null;
                if (this._unscanned.Current != null)
                    fr = this._unscanned.Current.Record;
                this.ViewRecord(fr);
            }
        }

        /// <summary>
        /// A scenario can hit both branches. RolledPlusSlaps (48) selects all fingers because 48
        /// &amp; 16 == 16 and all slaps because 48 &amp; 32 == 32.
        /// </summary>
        private void SelectAllFingers(Scenario scenario)
        {
            if (IsOneOfFlagsSet(scenario, Scenario.AllPlainFingers, Scenario.AllRolledFingers))
            {
                this.fSelector.SelectAllFingers(true);
            }

            if (IsOneOfFlagsSet(scenario, Scenario.Slaps, Scenario.Slaps2Thumbs))
            {
                this.fSelector.SelectAllSlaps(true);
            }
        }

        /// <summary>
        /// True only when every given flag is fully present in value. For example, PlainFinger (3)
        /// contains UnknownFingers (1), but AllPlainFingers (8) does not.
        /// </summary>
        private bool IsFlagsSet(Scenario value, params Scenario[] flags)
        {
            foreach (Scenario scenario in flags)
            {
                if ((value & scenario) != scenario) return false;
            }
            return true;
        }

        /// <summary>
        /// True when at least one given flag is fully present in value, and false for an empty flag
        /// list.
        /// </summary>
        private bool IsOneOfFlagsSet(Scenario value, params Scenario[] flags)
        {
            foreach (Scenario scenario in flags)
            {
                if ((value & scenario) == scenario) return true;
            }
            return false;
        }
        #endregion

        #region Control events

        /// <summary>
        /// The slider is enabled only while _nfView exists (see SetRecordViewMode and ClearViews).
        /// </summary>
        private void zoomSlider_ZoomValueChanged(System.Object sender, ZoomEventArgs e)
        {
            _nfView.Zoom = e.ZoomValue;
        }

        #region Right side buttons

        /// <summary>
        /// In file mode it moves the browse cursor and, at the end, parks on the last finger so
        /// Current stays valid for the record and impression update. During scanner capture it only
        /// moves the cursor and cancels the device capture; the worker loop then captures the new
        /// Current. If there is no next finger, Current becomes null and that loop ends.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            if (_fromFile == true)
            {
                if (!this._unscanned.MoveToNextFinger())
                    this._unscanned.MoveToLastFinger();
                SetImpressionsList(IsFingerRolled(this._unscanned.Current));
                ViewRecord(this._unscanned.Current.Record);
            }
            else
            {
                this._unscanned.MoveToNextFinger();
                CancelImageCapture();
            }
        }

        /// <summary>
        /// Stays put at the first finger. In file mode it shows the new finger's record; during
        /// capture it cancels the device capture so the worker switches to the earlier finger.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            if (!this._unscanned.MoveToPrevFinger())
                return;
            if (_fromFile)
            {
                ViewRecord(this._unscanned.Current.Record);
                SetImpressionsList(IsFingerRolled(this._unscanned.Current));
            }
            else
            {
                CancelImageCapture();
            } 
        }

        #endregion Right buttons

        #region Left panel events

        /// <summary>
        /// Ignored unless the scanner source is active. It rebuilds the scenario list for the new
        /// device and tries to keep _currentScenario. None defaults to AllPlainFingers. A supported
        /// scenario is reselected and clears any earlier warning. An unsupported one is appended so
        /// it stays visible, a warning is shown, and capture is disabled until the user picks
        /// another scenario or device.
        /// </summary>
        private void cbScanners_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.rbScanner.Checked)
                return;

            this._selectedDevice = (NFScanner)this.cbScanners.SelectedItem;

            if (this._selectedDevice == null)
                return;

            if (this._unpluged)
            {
                this._unpluged = false;
                this.toolTipScanner.Hide(this);
                this.gbOptions.Enabled = true;
                this.btnCapture.Enabled = true;
                this.flpMain.Enabled = true;
            }

            // The handler is detached while the list is rebuilt and reattached before the final
            // selection, so only the chosen scenario reaches cbScenario_SelectedIndexChanged.
            this.cbScenario.SelectedIndexChanged -= new EventHandler(this.cbScenario_SelectedIndexChanged);
            this.SetSupportedScannerScenarios();
            int index = this.cbScenario.Items.IndexOf(this._currentScenario);
            this.cbScenario.SelectedIndexChanged += new EventHandler(this.cbScenario_SelectedIndexChanged);

            if (this._currentScenario == Scenario.None)
            {
                this.cbScenario.SelectedItem = Scenario.AllPlainFingers;
            }
            else if (index != -1)
            {               
                if (this._modeUnavailable)
                {
                    this.toolTipScenario.Hide(this.cbScenario);
                    this._modeUnavailable = false;
                    this.btnCapture.Enabled = true;
                }
                cbScenario.SelectedIndex = index;
            }
            else
            {
                // Adds the scenario the scanner lacks as a temporary entry;
                // cbScenario_SelectedIndexChanged removes it once the user picks another scenario.
                index = this.cbScenario.Items.Add(this._currentScenario);
                cbScenario.SelectedIndex = index;
                this.toolTipScenario.Show("Selected scanner doesn't support this scenario. Please select other source or scenario", this.cbScenario, 0, this.cbScenario.Height);
                this._modeUnavailable = true;
                if (this.rbScanner.Checked)
                {
                    btnCapture.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Applies a scenario to the whole page. It removes the temporary unsupported entry, and it
        /// clears the selector and views only when the scenario really changes. Unknown-finger
        /// scenarios hide the selector and Back/Next buttons. Other scenarios map to a selector
        /// Mode, select all positions and, in file mode, reset the browse cursor. In scanner mode
        /// the impression list is filled from the device.
        /// </summary>
        private void cbScenario_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selection can be null while the items are being rebuilt; that maps to None.
            Scenario newScenario = cbScenario.SelectedItem is Scenario ? (Scenario)cbScenario.SelectedItem : Scenario.None;

            if (this._modeUnavailable && newScenario != this._currentScenario)
            {
                this.cbScenario.Items.Remove(this._currentScenario);
                this.toolTipScenario.Hide(this.cbScenario);
                this.btnCapture.Enabled = true;
                this._modeUnavailable = false;
            }
            if (this._currentScenario != newScenario)
            {
                this.fSelector.Clear();
                ClearViews();
            }
            this._currentScenario = newScenario;
            this.chbRolled.Checked = HasRolled(newScenario);

            // IsFlagsSet with UnknownFingers picks out the single unknown-finger scenarios, for
            // example PlainFinger (3) and RolledFinger (5).
            if (!IsFlagsSet(newScenario, Scenario.UnknownFingers))
            {
                this.fSelector.Visible = true;
                switch (newScenario)
                {
                    case Scenario.AllPlainFingers:
                    case Scenario.AllRolledFingers:
                        this.fSelector.Mode = SelectorCtrlMode.Fingers;
                        break;
                    case Scenario.Slaps:
                        this.fSelector.Mode = SelectorCtrlMode.Slaps;
                        break;
                    case Scenario.Slaps2Thumbs:
                        this.fSelector.Mode = SelectorCtrlMode.SlapsSeparateThumbs;
                        break;
                    case Scenario.RolledPlusSlaps:
                        this.fSelector.Mode = SelectorCtrlMode.All;
                        break;
                    case Scenario.RolledPlusSlaps2Thumbs:
                        this.fSelector.Mode = SelectorCtrlMode.AllSeparateThumbs;
                        break;
                }
                SelectAllFingers(this._currentScenario);
                this.skipPanel.Visible = true;
                if (this._fromFile)
                {
                    HighlightFirstFinger();
                }
                else
                {
                    SetImpressionsList(chbRolled.Checked);
                }
            }
            else
            {
                this.skipPanel.Visible = false;
                this.fSelector.Visible = false;
                SetImpressionsList(chbRolled.Checked);
                // For an unknown finger from a file the user picks the impression; with a scanner
                // the device decides it, so the box is locked and Start capturing is shown.
                if (_fromFile)
                {
                    this.cbImpression.Enabled = true;
                    this.btnCapture.Visible = false;
                }
                else
                {
                    this.btnCapture.Visible = true;
                    this.cbImpression.Enabled = false;
                }
            }
            this.enrolledFingers.SelectedIndex = -1;
            AdjustListSize();
        }

        private delegate NFImpressionType GetSelectedImpressionDel();
        /// <summary>
        /// Worker threads call this during capture. Off the UI thread it marshals and blocks on
        /// EndInvoke until the UI thread returns the value. It returns Unknown when nothing is
        /// selected.
        /// </summary>
        private NFImpressionType GetSelectedImpression()
        {
            if (cbImpression.InvokeRequired)
            {
                GetSelectedImpressionDel del = new GetSelectedImpressionDel(GetSelectedImpression);
                IAsyncResult result = cbImpression.BeginInvoke(del);
                return (NFImpressionType)cbImpression.EndInvoke(result);
            }
            NFImpressionType impression = NFImpressionType.Unknown;
            if (cbImpression.SelectedItem != null)
            {
                impression = ((Wrapper<NFImpressionType>)cbImpression.SelectedItem).Value;
            }
            return impression;
        }

        private delegate void SetImpressionsListDel(bool roll);
        /// <summary>
        /// Off the UI thread it posts itself and returns without waiting. In file mode it lists
        /// every non-palm impression type of the requested rolled state and keeps the user's choice
        /// if that choice is still of the same state; otherwise it falls back to a default. In
        /// scanner mode the list holds just the device's first matching type from
        /// GetImpressionType. The Is rolled checkbox is kept in line either way.
        /// </summary>
        private void SetImpressionsList(bool roll)
        {
            if (cbImpression.InvokeRequired)
            {
                SetImpressionsListDel del = new SetImpressionsListDel(SetImpressionsList);
                this.cbImpression.BeginInvoke(del, roll);
                return;
            }
            if (this._fromFile)
            {
                Wrapper<NFImpressionType> selected = cbImpression.SelectedItem as Wrapper<NFImpressionType>;
                Wrapper<NFImpressionType> impression;
                // A choice of the wrong rolled state is replaced. For example, switching from a
                // rolled finger to a slap swaps a rolled choice for NonliveScanPlain.
                if (selected == null || NBiometricTypes.IsImpressionTypeRolled(selected.Value) != roll)
                {
                    impression = roll ? Tools.WrapNFImpressionType(NFImpressionType.NonliveScanRolled) : Tools.WrapNFImpressionType(NFImpressionType.NonliveScanPlain);
                }
                else
                {
                    impression = selected;
                }
                this.cbImpression.Items.Clear();
                foreach (NFImpressionType type in Enum.GetValues(typeof(NFImpressionType)))
                {
                    if (NBiometricTypes.IsImpressionTypePalm(type) || NBiometricTypes.IsImpressionTypeRolled(type) != roll)
                        continue;
                    this.cbImpression.Items.Add(Tools.WrapNFImpressionType(type));
                }
                if (cbImpression.Items.Contains(impression))
                {
                    this.cbImpression.SelectedItem = impression;
                }
                else
                {
                    this.cbImpression.SelectedItem = Tools.WrapNFImpressionType(NFImpressionType.NonliveScanRolled);
                }
            }
            else
            {
                this.cbImpression.Items.Clear();
                Wrapper<NFImpressionType> impression = Tools.WrapNFImpressionType(GetImpressionType(this._selectedDevice, roll));
                this.cbImpression.Items.Add(impression);
                this.cbImpression.SelectedItem = impression;
            }
            this.chbRolled.Checked = roll;
        }

        /// <summary>
        /// CheckedChanged fires for both radio buttons when the source changes, so only the checked
        /// branch reconfigures the page. With a device selected, it rebuilds the scenarios for that
        /// device the same way cbScanners_SelectedIndexChanged does, including the temporary entry
        /// for an unsupported scenario. With no device, it warns and disables capture until one is
        /// chosen.
        /// </summary>
        private void rbScanner_CheckedChanged(object sender, EventArgs e)
        {
            if (rbScanner.Checked)
            {
                bool noDevice = this._selectedDevice == null;
                this.toolTipScanner.Active = true;
                this.toolTipScenario.Active = true;
                this.flpMain.Enabled = !noDevice;
                this.cbScanners.Enabled = true;
                if (noDevice)
                {
                    this._unpluged = true;
                    this.toolTipScanner.Show("No scanner was selected. Please select scanner or other source type", this, cbScanners.Left, cbScanners.Top - 35);
                    this.gbOptions.Enabled = false;
                    this.btnCapture.Enabled = false;
                }
                else
                {
                    this.gbOptions.Enabled = true;
                    this.cbScenario.SelectedIndexChanged -= new EventHandler(this.cbScenario_SelectedIndexChanged);
                    this.cbScenario.Items.Clear();
                    this.SetSupportedScannerScenarios();
                    this.cbScenario.SelectedIndexChanged += new EventHandler(this.cbScenario_SelectedIndexChanged);
                    int index = this.cbScenario.Items.IndexOf(this._currentScenario);
                    if (index != -1)
                    {
                        this.cbScenario.SelectedItem = this._currentScenario;
                        this._modeUnavailable = false;
                        this._unpluged = false;
                    }
                    else if (this._currentScenario == Scenario.None)
                    {
                        this.cbScenario.SelectedItem = Scenario.AllPlainFingers;
                    }
                    else
                    {
                        this.cbScenario.Items.Add(this._currentScenario);
                        this.cbScenario.SelectedItem = this._currentScenario;
                        this.toolTipScenario.Show("Selected scanner doesn't support this scenario. Please select other source or scenario", this.cbScenario, 0, this.cbScenario.Height);
                        this.btnCapture.Enabled = false;
                        this._modeUnavailable = true;
                    }
                }
            }
            else
            {
                this.cbScanners.Enabled = false;
                this.toolTipScanner.Active = false;
                this.toolTipScenario.Active = false;
            }
        }

        /// <summary>
        /// File mode offers every scenario whatever the device supports, and offers the slap
        /// scenarios only with the segmentation licence. The selection is set after the handler is
        /// reattached, so cbScenario_SelectedIndexChanged applies it. The cursor is then put on the
        /// first finger to load.
        /// </summary>
        private void rbFiles_CheckedChanged(object sender, EventArgs e)
        {
            this._fromFile = rbFiles.Checked;
            if (this._fromFile)
            {
                this.btnCapture.Visible = false;
                this.btnLoadImage.Visible = true;
                this.flpMain.Enabled = true;
                this.gbOptions.Enabled = true;
                this.cbImpression.Enabled = true;
                this.skipPanel.Enabled = true;
                this.cbScenario.SelectedIndexChanged -= new EventHandler(this.cbScenario_SelectedIndexChanged);
                this.cbScenario.Items.Clear();
                this.cbScenario.Items.Add(Scenario.PlainFinger);
                this.cbScenario.Items.Add(Scenario.RolledFinger);
                this.cbScenario.Items.Add(Scenario.AllPlainFingers);
                this.cbScenario.Items.Add(Scenario.AllRolledFingers);
                if (_isFingerSegmentationActivated)
                {
                    this.cbScenario.Items.Add(Scenario.Slaps);
                    this.cbScenario.Items.Add(Scenario.Slaps2Thumbs);
                    this.cbScenario.Items.Add(Scenario.RolledPlusSlaps);
                    this.cbScenario.Items.Add(Scenario.RolledPlusSlaps2Thumbs);
                }
                this.cbScenario.SelectedIndexChanged += new EventHandler(this.cbScenario_SelectedIndexChanged);
                cbScenario.SelectedItem = this._currentScenario == Scenario.None ? Scenario.AllPlainFingers : this._currentScenario;
                HighlightFirstFinger();
            }
            else
            {
                this.skipPanel.Enabled = false;
                this.cbImpression.Enabled = true;
                this.btnCapture.Visible = true;
                this.cbImpression.Enabled = false;
                this.btnLoadImage.Visible = false;
                this.fSelector.ClearHighlights();
            }
        }

        /// <summary>
        /// The ten-print source fixes the scenario to RolledPlusSlaps without running the scenario
        /// handler and hides the selector. btnCapture_Click then opens the card dialog instead of
        /// capturing.
        /// </summary>
        private void rbTenPrint_CheckedChanged(object sender, EventArgs e)
        {
            if (rbTenPrint.Checked)
            {
                this.gbOptions.Enabled = false;
                this.btnCapture.Enabled = true;
                cbScenario.SelectedIndexChanged -= new EventHandler(cbScenario_SelectedIndexChanged);
                cbScenario.Items.Clear();
                cbScenario.Items.Add(Scenario.RolledPlusSlaps);
                cbScenario.SelectedItem = Scenario.RolledPlusSlaps;
                this.skipPanel.Visible = false;
                this.fSelector.Visible = false;
                this._currentScenario = Scenario.RolledPlusSlaps;
                flpMain.Enabled = true;
                cbScenario.SelectedIndexChanged += new EventHandler(cbScenario_SelectedIndexChanged);
            }
            else
            {
                this.gbOptions.Enabled = true;
                this.fSelector.Visible = true;
            }
            AdjustListSize();
        }

        /// <summary>
        /// Ignored during capture, when the record panel is replaced by the preview. The current
        /// zoom value is carried over to the new view.
        /// </summary>
        private void fingerList_SelectedRecordChanged(object sender, EventArgs e)
        {
            if (this._isCapturing)
                return;
            ViewRecord(this.enrolledFingers.Selected);
            this.zoomSlider.Enabled = this._nfView != null;
            if (this._nfView != null) this._nfView.Zoom = this.zoomSlider.ZoomValue;
        }
        #endregion Left panel events

        private void flpMain_SizeChanged(object sender, EventArgs e)
        {
            AdjustListSize();
        }

        /// <summary>
        /// Listbox height to maximum.
        /// </summary>
        private void AdjustListSize()
        {
            // Turning AutoScroll off around the resize keeps the flow panel from adding scrollbars
            // while the list is stretched to the bottom. With the designer sizes the height is 404
            // - 228 - 4 = 172.
            this.flpMain.AutoScroll = false;
            int newHeigh;
            newHeigh = this.flpMain.Size.Height - this.enrolledFingers.Location.Y - 4;
            this.enrolledFingers.Size = new Size(this.enrolledFingers.Size.Width, newHeigh);
            this.flpMain.AutoScroll = true;
        }

        #region Save imge

        /// <summary>
        /// Saves the selected enrolled record's image if there is one: the original image when
        /// there is no view or the view shows the original, otherwise the processed image. With no
        /// selection it saves the preview bitmap instead. It converts that bitmap under the same
        /// pbImage lock that scanner_Preview uses when it replaces and disposes the bitmap. Save
        /// errors are shown, not thrown.
        /// </summary>
        private void btnSaveImage_Click(object sender, EventArgs e)
        {
            NImage img = null;
            FingerRecord record = enrolledFingers.Selected;
            string filename = string.Empty;
            if (record != null)
            {
                filename = record.ToString();
                if (_nfView == null || _nfView.ShownImage == ShownImage.Original)
                {
                    img = record.OriginalImage;
                }
                else
                {
                    img = record.Image;
                }
            }
            else
            {
                lock (pbImage)
                {
                    if (this.pbImage.Image != null)
                    {
                        img = NImage.FromBitmap(this.pbImage.Image as Bitmap);
                    }
                }
            }
            if (img == null)
            {
                return;
            }
            if (filename != string.Empty)
                saveFileDialog.FileName = filename;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    img.Save(saveFileDialog.FileName);
                }
                catch (Exception ex)
                {
                    Utilities.ShowError(ex);
                }
            }
        }
        #endregion Save image

        #endregion Events

        #region Extract/Segment/Fuse
        /// <summary>
        /// Finds the finger segments in a multi-finger image. Any segment whose status is not Ok
        /// aborts the whole image and names the failing position. Each cut image is cloned so the
        /// record keeps an original copy alongside the image that extraction used.
        /// </summary>
        private void SegmentateImage(ExtractTaskContext context)
        {
            NFSegment[] segments = null;
            NGrayscaleImage[] images = null;
            try
            {
                segments = NFSegmenter.Locate(context.Image, context.Position, context.MissingPositions);
            }
            catch (Exception exc)
            {
                throw new SampleException("Failed to locate segments.", exc);
            }

            foreach (NFSegment seg in segments)
            {
                if (seg.Status != NBiometricStatus.Ok)
                {
                    throw new SampleException("Failed to locate finger: " + seg.Position);
                }
            }
            try
            {
                images = NFSegmenter.CutMultiple(context.Image, segments);
            }
            catch (Exception ex)
            {
                throw new SampleException("Failed to cut images from segmentated image!", ex);
            }

            context.Segments = segments;

            context.SegmentedImages = images;
            List<NImage> origImgs = new List<NImage>();
            for (int i = 0; i < segments.Length; i++)
            {
                origImgs.Add((NImage)images[i].Clone());
            }
            context.SegmentedOriginalImages = origImgs.ToArray();
        }

        /// <summary>
        /// Turns each extraction status other than TemplateCreated into a SampleException. Too few
        /// minutiae and failed quality checks get messages that point to the matching extraction
        /// setting.
        /// </summary>
        private NFRecord Extract(NFPosition position, NFImpressionType impression, NGrayscaleImage image)
        {
            NfeExtractionStatus status;
            NFRecord record = _extractor.Extract(image, position, impression, out status);
            if (status != NfeExtractionStatus.TemplateCreated)
            {
                if (status == NfeExtractionStatus.TooFewMinutiaeDetected)
                {
                    throw new SampleException(string.Format("Template extraction failed. Reason - too few minutiae.\nPlease use fingerprint image with better quality or change minimal minutia count in Settings->Extraction->Fingerprints->Minimal minutia count"));
                }
                if (status == NfeExtractionStatus.QualityCheckFailed)
                {
                    throw new SampleException(string.Format("Template extraction failed. Reason - quality check failed.\nPlease use fingerprint image with better quality or adjust quality threshold in Settings->Extraction->Fingerprints->Quality threshold"));
                }
                throw new SampleException(string.Format("Template extraction failed: {0}", status));
            }
            return record;
        }

        /// <summary>
        /// Runs inside LongTaskForm.RunLongTask. An exception thrown here comes back to the caller
        /// as the task's Error, which callers rethrow. A clone of the input is kept as
        /// OriginalImage before extraction. Single-finger positions give one record. Other
        /// positions are segmented first and give one record per segment in segment order.
        /// </summary>
        private void ExtractDoWork(object sender, DoWorkEventArgs e)
        {

            ExtractTaskContext context = (ExtractTaskContext)e.Argument;
            NFPosition position = context.Position;
            NGrayscaleImage image = context.Image;
            NFImpressionType impression = context.Impression;

            context.OriginalImage = (NImage)image.Clone();

            if (NBiometricTypes.IsPositionSingleFinger(position))
            {
                NFRecord record = Extract(position, impression, image);
                context.Records = new NFRecord[] { record };
                e.Result = context;
            }
            else
            {
                SegmentateImage(context);

                NFRecord[] records = new NFRecord[context.Segments.Length];
                int i = 0;
                // i is declared outside the loop so the catch can name the segment that failed,
                // for example "Finger[LeftMiddle]: Template extraction failed ...".
                try
                {
                    for (i = 0; i < context.Segments.Length; i++)
                    {
                        records[i] = Extract(context.Segments[i].Position, impression, context.SegmentedImages[i]);
                    }
                    context.Records = records;
                }
                catch (Exception exc)
                {
                    throw new SampleException(string.Format("Finger[{0}]: {1}", context.Segments[i].Position, exc.Message));
                }
            }
        }
        #endregion Extract/Segment/Fuse

        #region Capture

        /// <summary>
        /// Locks the source and option controls, turns off hover highlighting, shows the preview
        /// panel and subscribes to the device's preview frames. FinishCapturing undoes each of
        /// these steps.
        /// </summary>
        void PrepareForCapturing()
        {
            this.btnCapture.Text = "Stop capturing";
            this.gbSource.Enabled = false;
            this.gbOptions.Enabled = false;
            this.skipPanel.Enabled = true;
            this._isCapturing = true;
            this.fSelector.ClearHighlights();
            this.fSelector.DefaultMouseEnterLeave = false;
            this.ClearViews();
            SetPreviewMode();
            this._selectedDevice.Preview += new EventHandler<NFScannerPreviewEventArgs>(scanner_Preview);
            enrolledFingers.SelectedIndex = -1;
            enrolledFingers.Enabled = false;
        }

        private delegate void ScannerPreview(object sender, NFScannerPreviewEventArgs e);
        /// <summary>
        /// Preview frames can arrive off the UI thread, so the handler re-posts itself. The old
        /// bitmap is disposed under the pbImage lock so btnSaveImage_Click never converts a
        /// disposed bitmap. It shows the overall status and up to four per-object statuses; if the
        /// device reports no objects, it shows an error and leaves the labels blank.
        /// </summary>
        void scanner_Preview(object sender, NFScannerPreviewEventArgs e)
        {
            if (this.pbImage.InvokeRequired)
            {
                ScannerPreview del = new ScannerPreview(this.scanner_Preview);
                this.pbImage.BeginInvoke(del, sender, e);
            }
            else
            {
                if (e.Image != null)
                {
                    lock (this.pbImage)
                    {
                        if (this.pbImage.Image != null)
                            this.pbImage.Image.Dispose();
                        this.pbImage.Image = e.Image.ToBitmap();
                    }
                }
                labelStatus.Text = string.Format("Status: {0}", e.Status);
                this.labelFinger2.Text = this.labelFinger3.Text = this.labelFinger4.Text = string.Empty;
                IList<NFAttributes> objects = e.Objects;
                if (objects.Count == 0)
                {
                    Utilities.ShowError("Device returned 0 objects statuses! Something wrong with the device!");
                    return;
                }
                labelFinger1.Text = string.Format("{0}: {1}", objects[0].Position, (objects[0]).Status);
                if (objects.Count >= 2)
                {
                    labelFinger2.Text = string.Format("{0}: {1}", objects[1].Position, (objects[1]).Status);
                }
                if (objects.Count >= 3)
                {
                    labelFinger3.Text = string.Format("{0}: {1}", objects[2].Position, (objects[2]).Status);
                }
                if (objects.Count == 4)
                {
                    labelFinger4.Text = string.Format("{0}: {1}", objects[3].Position, (objects[3]).Status);
                }
            }
        }

        /// <summary>
        /// Runs when either worker completes and marshals to the UI thread if needed. It moves the
        /// records captured onto the selector's fingers into enrolledFingers, clears them from the
        /// selector, selects the positions again for the next pass, and selects the last record
        /// added.
        /// </summary>
        void FinishCapturing()
        {
            if (this.btnCapture.InvokeRequired)
            {
                MethodInvoker del = new MethodInvoker(FinishCapturing);
                this.btnCapture.BeginInvoke(del);
                return;
            }
            this.skipPanel.Enabled = false;
            this.btnCapture.Text = "Start capturing";
            this.gbSource.Enabled = true;
            this.gbOptions.Enabled = true;
            this._isCapturing = false;
            this.fSelector.ClearHighlights();

            if (this._selectedDevice != null)
                this._selectedDevice.Preview -= new EventHandler<NFScannerPreviewEventArgs>(scanner_Preview);
            this.ClearViews();
            this.labelStatus.Text = labelFinger1.Text = this.labelFinger2.Text = this.labelFinger3.Text = this.labelFinger4.Text = string.Empty;
            this.btnSaveImage.Enabled = false;

            this.enrolledFingers.AddFingerRecordRange(this.fSelector.EnrolledFingerRecords);
            this.fSelector.ClearRecords();
            this.fSelector.DefaultMouseEnterLeave = true;
            this.SelectAllFingers(this._currentScenario);
            this.enrolledFingers.Enabled = true;
            this.enrolledFingers.SelectedIndex = this.enrolledFingers.RecordCount - 1;
        }

        /// <summary>
        /// Asks the device, through NGui.InvokeAsync, to cancel the capture in progress so the
        /// worker's blocking Capture call returns. Skipping, Back, a finger click and Stop all rely
        /// on this.
        /// </summary>
        private void CancelImageCapture()
        {
            NGui.InvokeAsync(new MethodInvoker(this._selectedDevice.Cancel));
        } 

        /// <summary>
        /// Requests cancellation from the worker and the device, then pumps messages until the
        /// worker stops. This lets the completion handler run on the UI thread, so on return
        /// FinishCapturing has already run.
        /// </summary>
        private void CancelCapture()
        {
            if (this._activeWorker.IsBusy)
            {
                this._activeWorker.CancelAsync();
                CancelImageCapture();
                while (_activeWorker.IsBusy)
                {
                    Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// The ten-print source adds every record the card dialog returns and stops there.
        /// Otherwise the button toggles between start and stop. Unknown-finger scenarios use
        /// bwCaptureUnknown, which enrolls a single print. Other scenarios use bwCapture, starting
        /// a fresh cursor on the first finger that is not amputated.
        /// </summary>
        private void btnCapture_Click(object sender, EventArgs e)
        {
            if (this.rbTenPrint.Checked)
            {
                TenPrintCards.TenPrintCardForm tenPrintForm = new TenPrintCards.TenPrintCardForm();
                if (tenPrintForm.ShowDialog(this) == DialogResult.OK)
                {
                    foreach (TenPrintCards.TenPrintCardForm.Result res in tenPrintForm.Results)
                    {
                        this.enrolledFingers.AddFingerRecord(new FingerRecord(res.rec, res.originalImg, res.img));
                    }
                }
                return;
            }

            if (!this._isCapturing)
            {
                if (_currentScenario == Scenario.PlainFinger
                    || _currentScenario == Scenario.RolledFinger)
                {
                    this._activeWorker = this.bwCaptureUnknown;
                }
                else
                {
                    this._activeWorker = this.bwCapture;
                    this._unscanned = new ScanList(fSelector);
                    this._unscanned.MoveToNextFinger();
                }
                PrepareForCapturing();
                this._activeWorker.RunWorkerAsync();               
            }
            else
            {
                CancelCapture();                
            }
        }
#endregion Capture

        #region Load

        /// <summary>
        /// Loads one image file for the cursor finger, or for an unknown finger in the
        /// unknown-finger scenarios. It returns silently when a known-finger scenario has no
        /// current finger. Extraction runs in LongTaskForm and any error is shown as a message. A
        /// duplicate is added only if the user agrees. The new record is added to the enrolled list
        /// and selected.
        /// </summary>
        private void btnLoadImage_Click(object sender, EventArgs e)
        {
            Finger finger = null;
            if (this._unscanned != null) finger = this._unscanned.Current;

            if (finger == null && !IsFlagsSet(_currentScenario, Scenario.UnknownFingers))
                return;

            DialogResult result = openFileDialog.ShowDialog();

            if (result != DialogResult.OK)
                return;
            try
            {
                enrolledFingers.SelectedIndex = -1;

                NImage image = NImage.FromFile(openFileDialog.FileName);
                NGrayscaleImage img = Utilities.ConvertImage(image);
                // The old preview bitmap is disposed before it is replaced.
                if (this.pbImage.Image != null) this.pbImage.Image.Dispose();
                SetPreviewMode();
                this.pbImage.Image = image.ToBitmap();
                ExtractTaskContext context = new ExtractTaskContext();
                context.Image = img;
                context.Impression = GetSelectedImpression();
                if (!IsFlagsSet(_currentScenario, Scenario.UnknownFingers))
                {
                    // For a known position the loaded image is only needed for the preview bitmap;
                    // the record's original comes from the clone that ExtractDoWork makes.
                    image.Dispose();
                    context.Position = finger.Position;
                    context.MissingPositions = finger.MissingPositions;
                    Exception taskError = LongTaskForm.RunLongTask("Extracting", ExtractDoWork, context).Error;
                    if (taskError != null) throw taskError;
                    FingerRecord fr = SetRecordFromContext(context);

                    if (IsDuplicate(fr, this.enrolledFingers))
                    {
                        if (!Utilities.ShowQuestion("Template already contains this finger, use it anyway?"))
                        {
                            return;
                        }
                    }
                    this.enrolledFingers.AddFingerRecord(fr);
                }
                else
                {
                    context.Position = NFPosition.Unknown;
                    Exception taskError = LongTaskForm.RunLongTask("Extracting", ExtractDoWork, context).Error;
                    if (taskError != null) throw taskError;
                    // For an unknown finger the loaded NImage itself is kept as the record's
                    // original image.
                    FingerRecord fr = new FingerRecord(context.Records[0], image, context.Image);

                    if (IsDuplicate(fr, this.enrolledFingers))
                    {
                        if (!Utilities.ShowQuestion("Template already contains this finger, use it anyway?"))
                        {
                            return;
                        }
                    }
                    this.enrolledFingers.AddFingerRecord(fr);
                }
                this.enrolledFingers.SelectedIndex = this.enrolledFingers.RecordCount - 1;
            }
            catch (Exception ex)
            {
                Utilities.ShowError(ex.Message);
            }
        }
        #endregion Load
        #region Capture continuously

        private delegate void ShowStatusToolTipDel(NBiometricStatus status);

        /// <summary>
        /// Canceled statuses are not shown because they come from the user stopping or skipping.
        /// Other statuses pop up near the bottom of the preview for 2500 ms.
        /// </summary>
        private void ShowStatusTooltip(NBiometricStatus status)
        {
            if (status == NBiometricStatus.Canceled)
                return;

            if (pbImage.InvokeRequired)
            {
                ShowStatusToolTipDel del = new ShowStatusToolTipDel(ShowStatusTooltip);
                this.pbImage.BeginInvoke(del, status);
                return;
            }
            this.toolTipCapturing.Show(status.ToString(), this.pbImage, 0, this.pbImage.Size.Height - 70, 2500);
        }

        /// <summary>
        /// Repeats until one print is enrolled or the worker is cancelled. A bad capture status
        /// shows a tooltip and retries. A capture exception ends the loop. A failed extraction or a
        /// declined duplicate retries. The first accepted record is added and ends the loop. The
        /// impression type is fixed once from the Is rolled checkbox.
        /// </summary>
        private void bwCaptureUnknown_DoWork(object sender, DoWorkEventArgs e)
        {
            NFPosition position = NFPosition.Unknown;
            NFImpressionType impressionType = GetImpressionType(this._selectedDevice, chbRolled.Checked);
            NImage img = null;
            NGrayscaleImage actImg = null;
            NBiometricStatus status;
            while (!bwCaptureUnknown.CancellationPending)
            {
                actImg = null;
                //capture
                try
                {
                    img = this._selectedDevice.Capture(impressionType, position, null, true, -1, out status);
                    if (status == NBiometricStatus.Ok)
                    {
                        actImg = Utilities.ConvertImage(img);
                        img.Dispose();
                    }
                    else
                    {
                        this.ShowStatusTooltip(status);
                        continue;
                    }
                }
                catch (Exception exc)
                {
                    Utilities.ShowError(exc);
                    break;
                }
                if (actImg == null)
                {
                    break;
                }

                ExtractTaskContext context = new ExtractTaskContext();
                // The extraction context gets a clone, so actImg stays the unchanged original
                // stored in the record.
                context.Image = (NGrayscaleImage)actImg.Clone();
                context.Position = NFPosition.Unknown;
                context.Impression = impressionType;

                // extract
                try
                {
                    Exception taskError = LongTaskForm.RunLongTask("Extracting", ExtractDoWork, context, this).Error;
                    if (taskError != null) throw taskError;
                    FingerRecord record = new FingerRecord(context.Records[0], actImg, context.Image);
                    if (IsDuplicate(record, this.enrolledFingers))
                    {
                        if (!Utilities.ShowQuestion("Template already contains this finger, use it anyway?"))
                        {
                            continue;
                        }
                    }
                    this.enrolledFingers.AddFingerRecord(record);
                }
                catch (Exception exc)
                {
                    Utilities.ShowError(exc.Message);
                    continue;
                }
                break;
            }
        }

        /// <summary>
        /// Captures the positions in cursor order inside a StartSequence/EndSequence pair;
        /// EndSequence runs in finally even after an error. The impression type is chosen per
        /// finger because the combined scenarios mix rolled fingers with plain slaps. The loop ends
        /// when the cursor runs out or cancellation is requested.
        /// </summary>
        private void bwCapture_DoWork(object sender, DoWorkEventArgs e)
        {
            NImage image = null;
            try
            {
                this._selectedDevice.StartSequence();
                while (this._unscanned.Current != null && !bwCapture.CancellationPending)
                {
                    NGrayscaleImage actImg = null;
                    Finger finger = this._unscanned.Current;
                    bool rolled = this.IsFingerRolled(finger);
                    this.SetImpressionsList(rolled);
                    NFImpressionType impressionType = GetImpressionType(this._selectedDevice, rolled);
                    //capture
                    try
                    {
                        finger.Highlight = true;
                        NBiometricStatus status;
                        image = this._selectedDevice.Capture(impressionType, finger.Position, finger.MissingPositions, true, -1, out status);
                        if (status == NBiometricStatus.Ok)
                        {
                            actImg = Utilities.ConvertImage(image);
                            image.Dispose();
                        }
                        // A status other than Ok leaves actImg null. The same finger is retried
                        // unless the user has moved the cursor in the meantime.
                        if (actImg == null)
                        {
                            this.ShowStatusTooltip(status);
                            this.fSelector.ClearHighlights();
                            continue;
                        }
                    }
                    catch (Exception exc)
                    {
                        Utilities.ShowError("Image capturing failed: {0}", exc.Message);
                        // A thrown capture error ends the whole sequence rather than retrying the
                        // finger.
                        e.Cancel = true;
                        break;
                    }

                    // extract
                    try
                    {
                        ExtractTaskContext context = new ExtractTaskContext();
                        context.Image = actImg;
                        context.Position = finger.Position;
                        context.MissingPositions = finger.MissingPositions;
                        context.Impression = impressionType;

                        Exception taskError = LongTaskForm.RunLongTask("Extracting", ExtractDoWork, context, this).Error;
                        if (taskError != null) throw taskError;

                        // The record is attached to the finger before the checks because
                        // IsDuplicate compares against the records held on fingers; it is detached
                        // again if the user rejects it.
                        finger.Record = this.SetRecordFromContext(context);
                        if (!this.ShowDuplicateWarnings(finger, context))
                        {
                            finger.Record = null;
                            continue;
                        }

                        this.fSelector.ClearHighlights();
                        // Moves on only after an accepted record. Extraction errors fall to the
                        // catch below and the same finger is retried.
                        this._unscanned.MoveToNextSelectedNotEnrolled();
                    }
                    catch (Exception exc)
                    {
                        Utilities.ShowError(exc.Message);
                    }

                }
            }
            finally
            {
                if (this._selectedDevice != null)
                {
                    this._selectedDevice.EndSequence();
                }
            }
        }

        /// <summary>
        /// Both workers are wired to this handler, so either one finishes through FinishCapturing.
        /// </summary>
        private void bwCapture_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            FinishCapturing();
        }
        #endregion Capture countinuosley

        /// <summary>
        /// Without segments it builds a single FingerRecord from the first record. With segments it
        /// builds one FingerRecord per segment from the parallel arrays and wraps them in a
        /// SegmentedFingerRecord together with the whole slap image and its position.
        /// </summary>
        private FingerRecord SetRecordFromContext(ExtractTaskContext context)
        {
            if (context.Segments == null)
            {
                return new FingerRecord(context.Records[0], context.OriginalImage, context.Image);
            }
            else
            {
                FingerRecord[] recs = new FingerRecord[context.Records.Length];
                for (int i = 0; i < context.Records.Length; i++)
                {
                    recs[i] = new FingerRecord(context.Records[i], context.SegmentedOriginalImages[i], context.SegmentedImages[i]);

                }
                return new SegmentedFingerRecord(context.Position, context.OriginalImage, context.Image, recs, context.Segments);
            }
        }

        private void cbOriginal_CheckedChanged(object sender, EventArgs e)
        {
            if (this._nfView == null)
                return;
            this._nfView.ShownImage = cbOriginal.Checked ? ShownImage.Original : ShownImage.Result;
        }

        /// <summary>
        /// Asks the user up to two questions and returns false as soon as one is declined. The
        /// first is about a duplicate among this session's selector records or the enrolled list.
        /// The second is about a rolled print that does not match its plain slap counterpart.
        /// </summary>
        private bool ShowDuplicateWarnings(Finger finger, ExtractTaskContext context)
        {
            if (IsDuplicate(finger, context) || (finger.Record != null && IsDuplicate(finger.Record, this.enrolledFingers)))
            {
                if (!Utilities.ShowQuestion("Template already contains this finger, use it anyway?")) return false;
            }

            string msg;
            if (IsWrongPositions(finger, context, out msg))
            {
                if (!Utilities.ShowQuestion("{0}. Use it anyway?", msg)) return false;
            }
            return true;
        }

        private void ShowDuplicateException(Exception ex)
        {
            Utilities.ShowError("Finger print duplicate search failed. Duplicate search can be turned off through settings. Reason: " + ex.Message);
        }

        /// <summary>
        /// Returns false straight away when duplicate checking is turned off in settings. Segmented
        /// records in the list are replaced by their per-finger records before matching, because
        /// the matcher compares single-finger templates. A segmented record with no template of its
        /// own is checked part by part. Matcher errors are reported and count as no duplicate.
        /// </summary>
        private bool IsDuplicate(FingerRecord record, FingerRecordList list)
        {
            if (!Tools.CheckForDuplicatedFingerprintsDuringEnrollment) return false;
            try
            {
                if (record.Template != null)
                {
                    List<FingerRecord> arr = new List<FingerRecord>(list.Records);
                    for (int i = 0; i < arr.Count; i++)
                    {
                        if (arr[i] is SegmentedFingerRecord)
                        {
                            SegmentedFingerRecord sm = arr[i] as SegmentedFingerRecord;
                            arr.RemoveAt(i);
                            arr.InsertRange(0, sm.SegmentedFingers);
                        }
                    }
                    return _localMatcher.RecordsContainsFingerprint(arr.ToArray(), record.Template);
                }
                else if (record is SegmentedFingerRecord)
                {
                    foreach (FingerRecord r in ((SegmentedFingerRecord)record).SegmentedFingers)
                    {
                        if (IsDuplicate(r, list)) return true;
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDuplicateException(ex);
            }
            return false;
        }

        /// <summary>
        /// For a single-finger position, it matches the new template against the records on the
        /// other selected fingers. For a slap, every template from the context is matched against
        /// the other slaps' records; multi-finger slaps are flattened to their segments, and
        /// segments without a template are left out. Errors are reported and count as no duplicate.
        /// </summary>
        private bool IsDuplicate(Finger finger, ExtractTaskContext context)
        {
            if (!Tools.CheckForDuplicatedFingerprintsDuringEnrollment) return false;
            try
            {
                if (finger.Owner == this.fSelector.Fingers)
                {
                    List<FingerRecord> sfList = new List<FingerRecord>();
                    foreach (Finger f in this.fSelector.SelectedFingers)
                    {
                        if (f.Record != null && finger != f) sfList.Add(f.Record);
                    }
                    return _localMatcher.RecordsContainsFingerprint(sfList.ToArray(), context.Records[0]);
                }
                else
                {
                    List<Neurotec.Biometrics.NFRecord> nList = new List<NFRecord>();
                    nList.AddRange(context.Records);

                    List<Finger> fList = new List<Finger>();
                    List<FingerRecord> frecords = new List<FingerRecord>();
                    foreach (Finger f in this.fSelector.Slaps)
                    {
                        if (f != finger && f.Record != null) fList.Add(f);
                    }
                    foreach (Finger f in fList)
                    {
                        SegmentedFingerRecord sr;
                        if (f.IsSingleFinger)
                        {
                            frecords.Add(f.Record);
                        }
                        else
                        {
                            sr = f.Record as SegmentedFingerRecord;
                            foreach (FingerRecord f1 in sr.SegmentedFingers)
                            {
                                if (f1.Template != null)
                                {
                                    frecords.Add(f1);
                                }
                            }
                        }
                    }
                    FingerRecord[] recordsArr = frecords.ToArray();
                    foreach (Neurotec.Biometrics.NFRecord record in nList)
                    {
                        if (_localMatcher.RecordsContainsFingerprint(recordsArr, record))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDuplicateException(ex);
            }
            return false;
        }

        /// <summary>
        /// Applies only to the combined rolled-plus-slaps scenarios and is also switched off with
        /// the duplicate-check setting. A Verify score of 0 is taken as not the same finger and
        /// fills msg. For example, a rolled LeftIndex is compared with the LeftIndex segment of
        /// PlainLeftFourFingers, and a rolled thumb is compared with the PlainThumbs slap in 4-4-2
        /// or its own thumb slap in 4-4-1-1.
        /// </summary>
        private bool IsWrongPositions(Finger finger, ExtractTaskContext context, out string msg)
        {
            msg = string.Empty;
            if (!Tools.CheckForDuplicatedFingerprintsDuringEnrollment) return false;
            try
            {
                if (_currentScenario != Scenario.RolledPlusSlaps
                    && _currentScenario != Scenario.RolledPlusSlaps2Thumbs)
                {
                    return false;
                }

                NFPosition val = finger.Position;
                if (finger.Owner == this.fSelector.Fingers)
                {
                    NFPosition position = NFPosition.Unknown;
                    if (val == NFPosition.LeftThumb || val == NFPosition.RightThumb)
                    {
                        position = _currentScenario == Scenario.RolledPlusSlaps ? NFPosition.PlainThumbs : val;
                    }
                    else
                    {
                        position = NBiometricTypes.IsPositionLeft(val) ? NFPosition.PlainLeftFourFingers : NFPosition.PlainRightFourFingers;
                    }

                    SegmentedFingerRecord sr = this.fSelector.Slaps[position].Record as SegmentedFingerRecord;
                    if (sr != null)
                    {
                        foreach (FingerRecord r in sr.SegmentedFingers)
                        {
                            if (r.Template.Position == val)
                            {
                                NFRecord r1 = context.Records[0];
                                NFRecord r2 = r.Template;
                                NMatchingDetails md;
                                if (_localMatcher.Verify(r1.Save(), r2.Save(), out md) == 0)
                                {
                                    msg = string.Format("Rolled finger[{0}] are not the same as plain finger[{0}] from finger[{1}]", val, position);
                                    return true;
                                }
                            }
                        }
                    }
                }
                else if (finger.IsSingleFinger)
                {
                    // A single-finger slap (a thumb in 4-4-1-1) is compared directly with the
                    // rolled print at the same position.
                    NFRecord r1 = context.Records[0];
                    NFRecord r2 = this.fSelector.Fingers[finger.Position].Record.Template;
                    NMatchingDetails md;
                    if (_localMatcher.Verify(r1.Save(), r2.Save(), out md) == 0)
                    {
                        msg = string.Format("Rolled finger[{0}] are not the same as plain finger[{0}]", val);
                        return true;
                    }
                }
                else
                {
                    // For a multi-finger slap, each extracted segment is compared with the rolled
                    // print at that segment's position.
                    foreach (NFRecord r1 in context.Records)
                    {
                        NFRecord r2 = this.fSelector.Fingers[r1.Position].Record.Template;
                        NMatchingDetails md;
                        if (_localMatcher.Verify(r1.Save(), r2.Save(), out md) == 0)
                        {
                            msg = string.Format("Rolled finger[{0}] are not the same as plain finger[{0}] from Finger[{1}]", r1.Position, val);
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDuplicateException(ex);
            }
            return false;
        }

        /// <summary>
        /// Disposes the designer container, which owns the tool tips and the context menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbSource;
        private System.Windows.Forms.RadioButton rbFiles;
        private System.Windows.Forms.RadioButton rbScanner;
        private System.Windows.Forms.ComboBox cbScanners;
        private System.Windows.Forms.GroupBox gbOptions;
        private System.Windows.Forms.ComboBox cbScenario;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnCapture;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.RadioButton rbTenPrint;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.FlowLayoutPanel flpMain;
        private System.ComponentModel.BackgroundWorker bwCapture;
        private System.Windows.Forms.ToolTip toolTipScenario;
        private System.Windows.Forms.ToolTip toolTipScanner;
        private System.Windows.Forms.ContextMenuStrip myContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem amputatedToolStripMenuItem;
        private System.Windows.Forms.Button btnLoadImage;
        private System.Windows.Forms.ComboBox cbImpression;
        private System.Windows.Forms.Label label2;
        private System.ComponentModel.BackgroundWorker bwCaptureUnknown;
        private System.Windows.Forms.Label labelFinger1;
        private System.Windows.Forms.Label labelFinger2;
        private System.Windows.Forms.Label labelFinger4;
        private System.Windows.Forms.Label labelFinger3;
        private System.Windows.Forms.CheckBox chbRolled;
        private System.Windows.Forms.FlowLayoutPanel flpCapture;
        private FingerSelector fSelector;
        private System.Windows.Forms.Panel skipPanel;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.PictureBox pbImage;
        private System.Windows.Forms.Panel panelScanView;
        private System.Windows.Forms.ToolTip toolTipCapturing;
        private System.Windows.Forms.Panel panelRecordView;
        private Neurotec.Samples.Common.HorizontalZoomSlider zoomSlider;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label labelList;
        private FingerRecordList enrolledFingers;
        private System.Windows.Forms.Panel panelRecordViewInner;
        private System.Windows.Forms.CheckBox cbOriginal;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.Button btnSaveImage;

        /// <summary>
        /// Designer layout and wiring. Both workers support cancellation and report completion to
        /// bwCapture_RunWorkerCompleted. The scanner source starts checked, the finger selector
        /// starts hidden, and the original-image checkbox starts checked. The page's PageOpened and
        /// PageClosed events are hooked here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gbSource = new System.Windows.Forms.GroupBox();
            this.rbTenPrint = new System.Windows.Forms.RadioButton();
            this.cbScanners = new System.Windows.Forms.ComboBox();
            this.rbFiles = new System.Windows.Forms.RadioButton();
            this.rbScanner = new System.Windows.Forms.RadioButton();
            this.btnCapture = new System.Windows.Forms.Button();
            this.gbOptions = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbImpression = new System.Windows.Forms.ComboBox();
            this.chbRolled = new System.Windows.Forms.CheckBox();
            this.cbScenario = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.flpMain = new System.Windows.Forms.FlowLayoutPanel();
            this.fSelector = new FingerSelector();
            this.skipPanel = new System.Windows.Forms.Panel();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.flpCapture = new System.Windows.Forms.FlowLayoutPanel();
            this.btnLoadImage = new System.Windows.Forms.Button();
            this.labelList = new System.Windows.Forms.Label();
            this.enrolledFingers = new FingerRecordList();
            this.panelRecordView = new System.Windows.Forms.Panel();
            this.cbOriginal = new System.Windows.Forms.CheckBox();
            this.panelRecordViewInner = new System.Windows.Forms.Panel();
            this.zoomSlider = new Neurotec.Samples.Common.HorizontalZoomSlider();
            this.panelScanView = new System.Windows.Forms.Panel();
            this.labelFinger1 = new System.Windows.Forms.Label();
            this.pbImage = new System.Windows.Forms.PictureBox();
            this.labelFinger2 = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.labelFinger3 = new System.Windows.Forms.Label();
            this.labelFinger4 = new System.Windows.Forms.Label();
            this.btnSaveImage = new System.Windows.Forms.Button();
            this.bwCapture = new System.ComponentModel.BackgroundWorker();
            this.toolTipScenario = new System.Windows.Forms.ToolTip(this.components);
            this.toolTipScanner = new System.Windows.Forms.ToolTip(this.components);
            this.myContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.amputatedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bwCaptureUnknown = new System.ComponentModel.BackgroundWorker();
            this.toolTipCapturing = new System.Windows.Forms.ToolTip(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.gbSource.SuspendLayout();
            this.gbOptions.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.flpMain.SuspendLayout();
            this.skipPanel.SuspendLayout();
            this.flpCapture.SuspendLayout();
            this.panelRecordView.SuspendLayout();
            this.panelScanView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).BeginInit();
            this.myContextMenuStrip.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbSource
            // 
            this.gbSource.Controls.Add(this.rbTenPrint);
            this.gbSource.Controls.Add(this.cbScanners);
            this.gbSource.Controls.Add(this.rbFiles);
            this.gbSource.Controls.Add(this.rbScanner);
            this.gbSource.Location = new System.Drawing.Point(0, 3);
            this.gbSource.Name = "gbSource";
            this.gbSource.Size = new System.Drawing.Size(281, 69);
            this.gbSource.TabIndex = 11;
            this.gbSource.TabStop = false;
            this.gbSource.Text = "Source";
            // 
            // rbTenPrint
            // 
            this.rbTenPrint.AutoSize = true;
            this.rbTenPrint.Location = new System.Drawing.Point(6, 50);
            this.rbTenPrint.Name = "rbTenPrint";
            this.rbTenPrint.Size = new System.Drawing.Size(91, 17);
            this.rbTenPrint.TabIndex = 3;
            this.rbTenPrint.TabStop = true;
            this.rbTenPrint.Text = "Ten print card";
            this.rbTenPrint.UseVisualStyleBackColor = true;
            this.rbTenPrint.CheckedChanged += new System.EventHandler(this.rbTenPrint_CheckedChanged);
            // 
            // cbScanners
            // 
            this.cbScanners.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbScanners.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbScanners.FormattingEnabled = true;
            this.cbScanners.Location = new System.Drawing.Point(73, 9);
            this.cbScanners.Name = "cbScanners";
            this.cbScanners.Size = new System.Drawing.Size(202, 21);
            this.cbScanners.TabIndex = 2;
            this.cbScanners.SelectedIndexChanged += new System.EventHandler(this.cbScanners_SelectedIndexChanged);
            // 
            // rbFiles
            // 
            this.rbFiles.AutoSize = true;
            this.rbFiles.Location = new System.Drawing.Point(6, 31);
            this.rbFiles.Name = "rbFiles";
            this.rbFiles.Size = new System.Drawing.Size(41, 17);
            this.rbFiles.TabIndex = 1;
            this.rbFiles.Text = "File";
            this.rbFiles.UseVisualStyleBackColor = true;
            this.rbFiles.CheckedChanged += new System.EventHandler(this.rbFiles_CheckedChanged);
            // 
            // rbScanner
            // 
            this.rbScanner.AutoSize = true;
            this.rbScanner.Checked = true;
            this.rbScanner.Location = new System.Drawing.Point(6, 13);
            this.rbScanner.Name = "rbScanner";
            this.rbScanner.Size = new System.Drawing.Size(65, 17);
            this.rbScanner.TabIndex = 0;
            this.rbScanner.TabStop = true;
            this.rbScanner.Text = "Scanner";
            this.rbScanner.UseVisualStyleBackColor = true;
            this.rbScanner.CheckedChanged += new System.EventHandler(this.rbScanner_CheckedChanged);
            // 
            // btnCapture
            // 
            this.btnCapture.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCapture.Location = new System.Drawing.Point(100, 0);
            this.btnCapture.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.btnCapture.Name = "btnCapture";
            this.btnCapture.Size = new System.Drawing.Size(98, 22);
            this.btnCapture.TabIndex = 13;
            this.btnCapture.Text = "Start capturing";
            this.btnCapture.UseVisualStyleBackColor = true;
            this.btnCapture.Click += new System.EventHandler(this.btnCapture_Click);
            // 
            // gbOptions
            // 
            this.gbOptions.Controls.Add(this.label2);
            this.gbOptions.Controls.Add(this.cbImpression);
            this.gbOptions.Controls.Add(this.chbRolled);
            this.gbOptions.Controls.Add(this.cbScenario);
            this.gbOptions.Controls.Add(this.label1);
            this.gbOptions.Location = new System.Drawing.Point(287, 2);
            this.gbOptions.Name = "gbOptions";
            this.gbOptions.Size = new System.Drawing.Size(282, 70);
            this.gbOptions.TabIndex = 12;
            this.gbOptions.TabStop = false;
            this.gbOptions.Text = "Options";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 49);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(57, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Impression";
            // 
            // cbImpression
            // 
            this.cbImpression.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbImpression.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbImpression.Enabled = false;
            this.cbImpression.FormattingEnabled = true;
            this.cbImpression.Location = new System.Drawing.Point(73, 41);
            this.cbImpression.MaxDropDownItems = 20;
            this.cbImpression.Name = "cbImpression";
            this.cbImpression.Size = new System.Drawing.Size(203, 21);
            this.cbImpression.TabIndex = 3;
            // 
            // chbRolled
            // 
            this.chbRolled.AutoSize = true;
            this.chbRolled.Enabled = false;
            this.chbRolled.Location = new System.Drawing.Point(6, 29);
            this.chbRolled.Name = "chbRolled";
            this.chbRolled.Size = new System.Drawing.Size(62, 17);
            this.chbRolled.TabIndex = 15;
            this.chbRolled.Text = "Is rolled";
            this.chbRolled.UseVisualStyleBackColor = true;
            // 
            // cbScenario
            // 
            this.cbScenario.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbScenario.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbScenario.FormattingEnabled = true;
            this.cbScenario.Location = new System.Drawing.Point(73, 10);
            this.cbScenario.Name = "cbScenario";
            this.cbScenario.Size = new System.Drawing.Size(203, 21);
            this.cbScenario.TabIndex = 2;
            this.cbScenario.SelectedIndexChanged += new System.EventHandler(this.cbScenario_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Scenario";
            // 
            // splitContainer
            // 
            this.splitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.IsSplitterFixed = true;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.flpMain);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer.Panel2.Controls.Add(this.panelRecordView);
            this.splitContainer.Panel2.Controls.Add(this.panelScanView);
            this.splitContainer.Size = new System.Drawing.Size(916, 399);
            this.splitContainer.SplitterDistance = 310;
            this.splitContainer.TabIndex = 15;
            // 
            // flpMain
            // 
            this.flpMain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.flpMain.AutoScroll = true;
            this.flpMain.BackColor = System.Drawing.SystemColors.Control;
            this.flpMain.Controls.Add(this.fSelector);
            this.flpMain.Controls.Add(this.skipPanel);
            this.flpMain.Controls.Add(this.flpCapture);
            this.flpMain.Controls.Add(this.labelList);
            this.flpMain.Controls.Add(this.enrolledFingers);
            this.flpMain.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpMain.Location = new System.Drawing.Point(-1, 0);
            this.flpMain.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.flpMain.Name = "flpMain";
            this.flpMain.Size = new System.Drawing.Size(307, 404);
            this.flpMain.TabIndex = 14;
            this.flpMain.WrapContents = false;
            this.flpMain.SizeChanged += new System.EventHandler(this.flpMain_SizeChanged);
            // 
            // fSelector
            // 
            this.fSelector.AmputatedFingerColor = System.Drawing.Color.DarkRed;
            this.fSelector.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.fSelector.BackColor = System.Drawing.SystemColors.Control;
            this.fSelector.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.fSelector.DefaultMouseClicks = false;
            this.fSelector.DefaultMouseEnterLeave = true;
            this.fSelector.DrawCreases = false;
            this.fSelector.DrawFingernails = true;
            this.fSelector.EnrolledFingerColor = System.Drawing.Color.DarkGreen;
            this.fSelector.HighlightedFingerColor = System.Drawing.Color.LightSkyBlue;
            this.fSelector.Location = new System.Drawing.Point(3, 3);
            this.fSelector.MinimumSize = new System.Drawing.Size(55, 55);
            this.fSelector.Mode = SelectorCtrlMode.Fingers;
            this.fSelector.Name = "fSelector";
            this.fSelector.SelectedFingerColor = System.Drawing.SystemColors.ControlDark;
            this.fSelector.Size = new System.Drawing.Size(300, 150);
            this.fSelector.TabIndex = 0;
            this.fSelector.Visible = false;
            this.fSelector.PositionMouseClick += new System.EventHandler<FingerEvent>(this.fSelector_FingerClick);
            this.fSelector.PositionMouseExit += new System.EventHandler<FingerEvent>(this.fSelector_FingerMouseLeave);
            this.fSelector.PositionMouseEnter += new System.EventHandler<FingerEvent>(this.fSelector_FingerMouseEnter);
            // 
            // skipPanel
            // 
            this.skipPanel.Controls.Add(this.btnNext);
            this.skipPanel.Controls.Add(this.btnBack);
            this.skipPanel.Enabled = false;
            this.skipPanel.Location = new System.Drawing.Point(3, 159);
            this.skipPanel.Name = "skipPanel";
            this.skipPanel.Size = new System.Drawing.Size(295, 21);
            this.skipPanel.TabIndex = 1;
            // 
            // btnNext
            // 
            this.btnNext.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            this.btnNext.Location = new System.Drawing.Point(67, 0);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(57, 21);
            this.btnNext.TabIndex = 1;
            this.btnNext.Text = "Next >>";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnBack
            // 
            this.btnBack.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            this.btnBack.Location = new System.Drawing.Point(3, 0);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(58, 21);
            this.btnBack.TabIndex = 0;
            this.btnBack.Text = "<< Back";
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // flpCapture
            // 
            this.flpCapture.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.flpCapture.Controls.Add(this.btnLoadImage);
            this.flpCapture.Controls.Add(this.btnCapture);
            this.flpCapture.Location = new System.Drawing.Point(3, 183);
            this.flpCapture.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.flpCapture.Name = "flpCapture";
            this.flpCapture.Size = new System.Drawing.Size(295, 23);
            this.flpCapture.TabIndex = 4;
            // 
            // btnLoadImage
            // 
            this.btnLoadImage.Image = global::Neurotec.Samples.Properties.Resources.openfolderHS;
            this.btnLoadImage.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnLoadImage.Location = new System.Drawing.Point(3, 0);
            this.btnLoadImage.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.btnLoadImage.Name = "btnLoadImage";
            this.btnLoadImage.Size = new System.Drawing.Size(91, 22);
            this.btnLoadImage.TabIndex = 14;
            this.btnLoadImage.Text = "Open image";
            this.btnLoadImage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnLoadImage.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnLoadImage.UseVisualStyleBackColor = true;
            this.btnLoadImage.Visible = false;
            this.btnLoadImage.Click += new System.EventHandler(this.btnLoadImage_Click);
            // 
            // labelList
            // 
            this.labelList.AutoSize = true;
            this.labelList.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            this.labelList.Location = new System.Drawing.Point(3, 206);
            this.labelList.Name = "labelList";
            this.labelList.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.labelList.Size = new System.Drawing.Size(121, 19);
            this.labelList.TabIndex = 3;
            this.labelList.Text = "Enrolled fingers:";
            // 
            // enrolledFingers
            // 
            this.enrolledFingers.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.enrolledFingers.Location = new System.Drawing.Point(3, 228);
            this.enrolledFingers.Name = "enrolledFingers";
            this.enrolledFingers.SelectedIndex = -1;
            this.enrolledFingers.Size = new System.Drawing.Size(300, 161);
            this.enrolledFingers.TabIndex = 5;
            this.enrolledFingers.SelectedRecordChanged += new System.EventHandler(this.fingerList_SelectedRecordChanged);
            // 
            // panelRecordView
            // 
            this.panelRecordView.Controls.Add(this.cbOriginal);
            this.panelRecordView.Controls.Add(this.panelRecordViewInner);
            this.panelRecordView.Controls.Add(this.zoomSlider);
            this.panelRecordView.Location = new System.Drawing.Point(280, 3);
            this.panelRecordView.Name = "panelRecordView";
            this.panelRecordView.Size = new System.Drawing.Size(321, 386);
            this.panelRecordView.TabIndex = 8;
            // 
            // cbOriginal
            // 
            this.cbOriginal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cbOriginal.AutoSize = true;
            this.cbOriginal.Checked = true;
            this.cbOriginal.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbOriginal.Location = new System.Drawing.Point(225, 360);
            this.cbOriginal.Name = "cbOriginal";
            this.cbOriginal.Size = new System.Drawing.Size(92, 17);
            this.cbOriginal.TabIndex = 3;
            this.cbOriginal.Text = "Original image";
            this.cbOriginal.UseVisualStyleBackColor = true;
            this.cbOriginal.CheckedChanged += new System.EventHandler(this.cbOriginal_CheckedChanged);
            // 
            // panelRecordViewInner
            // 
            this.panelRecordViewInner.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelRecordViewInner.Location = new System.Drawing.Point(0, 0);
            this.panelRecordViewInner.Name = "panelRecordViewInner";
            this.panelRecordViewInner.Size = new System.Drawing.Size(321, 350);
            this.panelRecordViewInner.TabIndex = 2;
            // 
            // zoomSlider
            // 
            this.zoomSlider.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.zoomSlider.Location = new System.Drawing.Point(-3, 356);
            this.zoomSlider.Name = "zoomSlider";
            this.zoomSlider.Size = new System.Drawing.Size(207, 30);
            this.zoomSlider.TabIndex = 0;
            this.zoomSlider.ZoomValue = 1F;
            this.zoomSlider.ZoomValueChanged += new System.EventHandler<Neurotec.Samples.Common.ZoomEventArgs>(this.zoomSlider_ZoomValueChanged);
            // 
            // panelScanView
            // 
            this.panelScanView.Controls.Add(this.labelFinger1);
            this.panelScanView.Controls.Add(this.pbImage);
            this.panelScanView.Controls.Add(this.labelFinger2);
            this.panelScanView.Controls.Add(this.labelStatus);
            this.panelScanView.Controls.Add(this.labelFinger3);
            this.panelScanView.Controls.Add(this.labelFinger4);
            this.panelScanView.Location = new System.Drawing.Point(0, 0);
            this.panelScanView.Name = "panelScanView";
            this.panelScanView.Size = new System.Drawing.Size(274, 392);
            this.panelScanView.TabIndex = 7;
            // 
            // labelFinger1
            // 
            this.labelFinger1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelFinger1.AutoSize = true;
            this.labelFinger1.Location = new System.Drawing.Point(3, 364);
            this.labelFinger1.Name = "labelFinger1";
            this.labelFinger1.Size = new System.Drawing.Size(64, 13);
            this.labelFinger1.TabIndex = 1;
            this.labelFinger1.Text = "labelFinger1";
            // 
            // pbImage
            // 
            this.pbImage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pbImage.Location = new System.Drawing.Point(3, 3);
            this.pbImage.Name = "pbImage";
            this.pbImage.Size = new System.Drawing.Size(268, 345);
            this.pbImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbImage.TabIndex = 6;
            this.pbImage.TabStop = false;
            // 
            // labelFinger2
            // 
            this.labelFinger2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelFinger2.AutoSize = true;
            this.labelFinger2.Location = new System.Drawing.Point(3, 377);
            this.labelFinger2.Name = "labelFinger2";
            this.labelFinger2.Size = new System.Drawing.Size(64, 13);
            this.labelFinger2.TabIndex = 2;
            this.labelFinger2.Text = "labelFinger2";
            // 
            // labelStatus
            // 
            this.labelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelStatus.AutoSize = true;
            this.labelStatus.Location = new System.Drawing.Point(3, 351);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(59, 13);
            this.labelStatus.TabIndex = 5;
            this.labelStatus.Text = "labelStatus";
            // 
            // labelFinger3
            // 
            this.labelFinger3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelFinger3.AutoSize = true;
            this.labelFinger3.Location = new System.Drawing.Point(209, 364);
            this.labelFinger3.Name = "labelFinger3";
            this.labelFinger3.Size = new System.Drawing.Size(64, 13);
            this.labelFinger3.TabIndex = 3;
            this.labelFinger3.Text = "labelFinger3";
            // 
            // labelFinger4
            // 
            this.labelFinger4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelFinger4.AutoSize = true;
            this.labelFinger4.Location = new System.Drawing.Point(209, 376);
            this.labelFinger4.Name = "labelFinger4";
            this.labelFinger4.Size = new System.Drawing.Size(64, 13);
            this.labelFinger4.TabIndex = 4;
            this.labelFinger4.Text = "labelFinger4";
            // 
            // btnSaveImage
            // 
            this.btnSaveImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveImage.Enabled = false;
            this.btnSaveImage.Image = global::Neurotec.Samples.Properties.Resources.saveHS;
            this.btnSaveImage.Location = new System.Drawing.Point(819, 46);
            this.btnSaveImage.Name = "btnSaveImage";
            this.btnSaveImage.Size = new System.Drawing.Size(93, 23);
            this.btnSaveImage.TabIndex = 4;
            this.btnSaveImage.Text = "Save Image";
            this.btnSaveImage.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSaveImage.UseVisualStyleBackColor = true;
            this.btnSaveImage.Click += new System.EventHandler(this.btnSaveImage_Click);
            // 
            // bwCapture
            // 
            this.bwCapture.WorkerSupportsCancellation = true;
            this.bwCapture.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwCapture_DoWork);
            this.bwCapture.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwCapture_RunWorkerCompleted);
            // 
            // toolTipScenario
            // 
            this.toolTipScenario.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
            this.toolTipScenario.ToolTipTitle = "Scenario unavailable";
            // 
            // toolTipScanner
            // 
            this.toolTipScanner.ToolTipTitle = "Scanner not available";
            // 
            // myContextMenuStrip
            // 
            this.myContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.amputatedToolStripMenuItem});
            this.myContextMenuStrip.Name = "contextMenuStrip";
            this.myContextMenuStrip.Size = new System.Drawing.Size(135, 26);
            // 
            // amputatedToolStripMenuItem
            // 
            this.amputatedToolStripMenuItem.CheckOnClick = true;
            this.amputatedToolStripMenuItem.Name = "amputatedToolStripMenuItem";
            this.amputatedToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.amputatedToolStripMenuItem.Text = "Amputated";
            this.amputatedToolStripMenuItem.Click += new System.EventHandler(this.amputatedToolStripMenuItem_Click);
            // 
            // bwCaptureUnknown
            // 
            this.bwCaptureUnknown.WorkerSupportsCancellation = true;
            this.bwCaptureUnknown.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwCaptureUnknown_DoWork);
            this.bwCaptureUnknown.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwCapture_RunWorkerCompleted);
            // 
            // toolTipCapturing
            // 
            this.toolTipCapturing.ToolTipTitle = "Capturing failed";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.btnSaveImage);
            this.splitContainer1.Panel1.Controls.Add(this.gbSource);
            this.splitContainer1.Panel1.Controls.Add(this.gbOptions);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer);
            this.splitContainer1.Size = new System.Drawing.Size(916, 475);
            this.splitContainer1.SplitterDistance = 72;
            this.splitContainer1.TabIndex = 16;
            // 
            // AddFingerprintsPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.splitContainer1);
            this.Name = "AddFingerprintsPage";
            this.PageName = "Add fingerprints";
            this.Size = new System.Drawing.Size(916, 475);
            this.Title = "Add fingerprints to template";
            this.PageOpened += new WizardPage.WizardPageOpenEvent(this.AddFingerprintsPage_PageOpened);
            this.PageClosed += new WizardPage.WizardPageCloseEvent(this.AddFingerprintsPage_PageClosed);
            this.gbSource.ResumeLayout(false);
            this.gbSource.PerformLayout();
            this.gbOptions.ResumeLayout(false);
            this.gbOptions.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.flpMain.ResumeLayout(false);
            this.flpMain.PerformLayout();
            this.skipPanel.ResumeLayout(false);
            this.flpCapture.ResumeLayout(false);
            this.panelRecordView.ResumeLayout(false);
            this.panelRecordView.PerformLayout();
            this.panelScanView.ResumeLayout(false);
            this.panelScanView.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).EndInit();
            this.myContextMenuStrip.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
