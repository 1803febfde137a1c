/*
 * Shows finger records in a tree, one top-level node per record, with each node's Tag holding its
 * record. A segmented record also gets one child node per segmented finger. Adding and reading
 * records are passed to the UI thread through the tree's BeginInvoke when called from elsewhere.
 * Removing a child edits the parent record's Segments and SegmentedFingers lists, which are kept
 * aligned with the child nodes by index. Every selection change sets whether the remove button is
 * enabled and raises SelectedRecordChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Neurotec.Samples.Properties;

namespace Neurotec.Samples.Fingers
{
    public class FingerRecordList : UserControl
    {
        /// <summary>
        /// Backing delegate for SelectedRecordChanged; its add and remove accessors change it under
        /// a lock on this instance.
        /// </summary>
        private EventHandler _selectedRecordChanged;
        private IContainer components;
        private ImageList imageList;
        private Button btnRemove;
        private TreeView treeView;

        public FingerRecordList()
        {
            this.InitializeComponent();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            TreeNode selectedNode = this.treeView.SelectedNode;
            // A node with a parent is a segment, and its Index matches its position in both of the
            // parent record's lists, because AddFingerRecord builds the children in
            // SegmentedFingers order.
            if (selectedNode.Parent != null)
            {
                SegmentedFingerRecord parentRecord = selectedNode.Parent.Tag as SegmentedFingerRecord;
                parentRecord.Segments.RemoveAt(selectedNode.Index);
                parentRecord.SegmentedFingers.RemoveAt(selectedNode.Index);
                // Once no segmented fingers remain, the whole parent entry is dropped.
                if (parentRecord.SegmentedFingers.Count == 0)
                {
                    this.treeView.Nodes.Remove(selectedNode.Parent);
                    // The removed finger was selected: nothing is now, which disables the remove button.
                    this.treeView.SelectedNode = null;
                    this.treeView.Invalidate();
                    this.treeView_AfterSelect(this, new TreeViewEventArgs(selectedNode, TreeViewAction.Unknown));
                    return;
                }
                // With one finger left, the parent turns into that plain record. For example, with
                // 3 segments, removing two leaves Count 1, so the Tag and Text become that
                // finger's and the children are cleared.
                if (parentRecord.SegmentedFingers.Count == 1)
                {
                    selectedNode.Parent.Tag = parentRecord.SegmentedFingers[0];
                    selectedNode.Parent.Text = parentRecord.SegmentedFingers[0].ToString();
                    selectedNode.Parent.Nodes.Clear();
                    return;
                }
            }

            // Reached for top-level nodes and for a child whose parent still holds two or more
            // fingers.
            selectedNode.Remove();
            // Calling the handler directly once the tree is empty disables the remove button and
            // notifies listeners.
            if (this.treeView.Nodes.Count == 0)
            {
                this.treeView_AfterSelect(this, new TreeViewEventArgs(selectedNode, TreeViewAction.Unknown));
            }
        }

        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            this.btnRemove.Enabled = this.treeView.SelectedNode != null;
            if (this._selectedRecordChanged != null)
                this._selectedRecordChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reads only top-level nodes, so it returns whole segmented records, not their fingers. It
        /// touches the tree, so it must run on the UI thread.
        /// </summary>
        private FingerRecord[] GetRecords()
        {
            FingerRecord[] records = new FingerRecord[this.treeView.Nodes.Count];
            for (int i = 0; i < records.Length; i++)
                records[i] = this.treeView.Nodes[i].Tag as FingerRecord;
            return records;
        }

        public event EventHandler SelectedRecordChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this._selectedRecordChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this._selectedRecordChanged -= value; }
        }

        /// <summary>
        /// Counts top-level entries only.
        /// </summary>
        public int RecordCount
        {
            get { return this.treeView.Nodes.Count; }
        }

        /// <summary>
        /// Use BeginInvoke
        /// </summary>
        public FingerRecord[] Records
        {
            get
            {
                // Off the UI thread, EndInvoke blocks the caller until the UI thread has built the
                // array.
                if (this.treeView.InvokeRequired)
                {
                    GetRecordsDel del = new GetRecordsDel(this.GetRecords);
                    IAsyncResult result = this.treeView.BeginInvoke(del);
                    return (FingerRecord[])this.treeView.EndInvoke(result);
                }
                else
                    return this.GetRecords();
            }
        }

        public FingerRecord Selected
        {
            get
            {
                TreeNode selected = this.treeView.SelectedNode;
                if (selected == null)
                    return null;
                else
                    return selected.Tag as FingerRecord;
            }
        }

        /// <summary>
        /// For a child node this is its index among its siblings, not among the top-level entries.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                TreeNode selected = this.treeView.SelectedNode;
                if (selected == null)
                    return -1;
                else
                    return selected.Index;
            }
            set
            {
                // Out-of-range values such as -1 or RecordCount clear the selection instead of
                // throwing.
                if (value < 0 || value >= this.treeView.Nodes.Count)
                    this.treeView.SelectedNode = null;
                else
                {
                    TreeNode selected = this.treeView.Nodes[value];
                    this.treeView.SelectedNode = selected;
                }
            }
        }

        /// <summary>
        /// Delegate types used to pass calls to the UI thread.
        /// </summary>
        private delegate void AddRecordDel(FingerRecord record);
        private delegate FingerRecord[] GetRecordsDel();

        /// <summary>
        /// Use BeginInvoke
        /// </summary>
        public void AddFingerRecord(FingerRecord record)
        {
            // Off the UI thread the call returns before the node exists, so a RecordCount read
            // right afterwards may not include it yet.
            if (this.treeView.InvokeRequired)
            {
                AddRecordDel del = new AddRecordDel(this.AddFingerRecord);
                this.treeView.BeginInvoke(del, record);
            }
            else
            {
                // Image index 0 is the single fingerprint image in imageList.
                TreeNode node = new TreeNode(record.ToString(), 0, 0);
                if (record is SegmentedFingerRecord)
                {
                    foreach (FingerRecord rec in ((SegmentedFingerRecord)record).SegmentedFingers)
                    {
                        TreeNode subNode = new TreeNode(rec.ToString());
                        subNode.Tag = rec;
                        node.Nodes.Add(subNode);
                    }
                }
                this.treeView.Nodes.Add(node);
                node.Tag = record;
            }
        }

        /// <summary>
        /// Each record goes through AddFingerRecord separately, so each one is passed to the UI
        /// thread on its own.
        /// </summary>
        public void AddFingerRecordRange(IEnumerable<FingerRecord> records)
        {
            foreach (FingerRecord record in records) AddFingerRecord(record);
        }

        /// <summary>
        /// An index outside the top-level nodes makes the collection throw.
        /// </summary>
        public FingerRecord GetFingerRecord(int index)
        {
            return this.treeView.Nodes[index].Tag as FingerRecord;
        }

        /// <summary>
        /// The button is disabled here directly, because the list is now empty.
        /// </summary>
        public void ClearRecords()
        {
            this.treeView.Nodes.Clear();
            this.treeView.SelectedNode = null;
            this.btnRemove.Enabled = false;
            if (this._selectedRecordChanged != null)
                this._selectedRecordChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// components owns imageList, so disposing it also releases the images.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The remove button starts disabled and is enabled only after a selection.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FingerRecordList));
            this.imageList = new ImageList(this.components);
            this.btnRemove = new Button();
            this.treeView = new TreeView();
            this.SuspendLayout();
            // imageList
            this.imageList.Images.Add(Resources.fingerprint);
            this.imageList.TransparentColor = Color.Transparent;
            this.imageList.Images.SetKeyName(0, "fingerprint.png");
            // btnRemove
            this.btnRemove.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnRemove.Enabled = false;
            this.btnRemove.FlatAppearance.BorderSize = 0;
            this.btnRemove.FlatStyle = FlatStyle.Flat;
            this.btnRemove.Image = Resources.Delete;
            this.btnRemove.Location = new Point(0, 0);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new Size(22, 22);
            this.btnRemove.TabIndex = 1;
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            // treeView
            this.treeView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.treeView.HideSelection = false;
            this.treeView.ImageIndex = 0;
            this.treeView.ImageList = this.imageList;
            this.treeView.Location = new Point(0, 25);
            this.treeView.Margin = new Padding(3, 0, 3, 3);
            this.treeView.Name = "treeView";
            this.treeView.SelectedImageIndex = 0;
            this.treeView.ShowLines = false;
            this.treeView.Size = new Size(201, 205);
            this.treeView.TabIndex = 2;
            this.treeView.AfterSelect += new TreeViewEventHandler(this.treeView_AfterSelect);
            // FingerRecordList
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.treeView);
            this.Controls.Add(this.btnRemove);
            this.Name = "FingerRecordList";
            this.Size = new Size(201, 233);
            this.ResumeLayout(false);
        }
    }
}
