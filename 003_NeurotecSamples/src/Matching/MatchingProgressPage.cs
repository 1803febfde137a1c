/*
 * Runs one identification search on a worker thread while this wizard page shows its progress.
 * Opening the page disables the wizard buttons and starts the thread. The thread reads the
 * template and source from WizardData. It then either asks the shared local matcher to search the
 * local database, or builds matching parameters from the settings and runs a task on the server
 * cluster. Results and any error message are written back to WizardData. Progress and completion
 * are passed to the UI thread with BeginInvoke, and completion moves the wizard to the next page.
 */
using System;
using Neurotec.Biometrics;
using Neurotec.Cluster;
using Neurotec.Samples.Faces;
using Neurotec.Samples.Fingers;
using Neurotec.Samples.Irises;
using Neurotec.Samples.Palms;
using System.Threading;

namespace Neurotec.Samples.Matching
{
	/// <summary>
	/// MatchingProgress control for MatchingAssistant
	/// </summary>
	public class MatchingProgressPage : WizardPage
	{        
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ProgressBar pbIdentificationProgress;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnCancelIdentification;

		public MatchingProgressPage()
		{
			InitializeComponent();
		}

        /// <summary>
        /// This delegate lets IdentificationFinished re-enter itself on the UI thread.
        /// </summary>
        private delegate void IdentificationFinishedDelegate();

        /// <summary>
        /// Runs on the thread started in PageOpened, never on the UI thread. That is why every UI
        /// update goes through the marshalling methods below.
        /// </summary>
        private void IdentificationThread()
        {
            NTemplate template = WizardData.Template;
            if (WizardData.UseLocalDb)
            {
                try
                {
                    Database database = WizardData.LocalDatabase;
                    // The handler is attached before Identify, so progress reported during the
                    // search reaches the progress bar.
                    LocalMatcher.Instance.IdentificationProgressChanged += IdentificationProgressChanged;
                    WizardData.LocalMatchingResults = LocalMatcher.Instance.Identify(template, database);
                    LocalMatcher.Instance.IdentificationProgressChanged -= IdentificationProgressChanged;
                    // On success the error message is cleared, so the next page does not show an
                    // error left over from an earlier run.
                    WizardData.ErrorMessage = "";
                }
                catch (Exception ex)
                {
                    LocalMatcher.Instance.IdentificationProgressChanged -= IdentificationProgressChanged;
                    WizardData.ErrorMessage = ex.Message;
                }
                finally
                {
                    // The wizard moves on whether the search succeeded or failed. The next page
                    // tells the two cases apart by ErrorMessage.
                    IdentificationFinished();
                }
		    }
            else
            {
                Settings settings = Settings.Default;
                string query;
                ClusterTaskMode clusterMode = default(ClusterTaskMode);
                bool limit = false;
                int resLimit = 1000;
                MatchingParameters parameters = new MatchingParameters();
                int matchingThreshold = 0;
                NMFusionType fusionType = NMFusionType.Always;
                // The matcher's built-in defaults are the fallback if the Settings cannot be read.
                using (NMatcher matcher = new NMatcher())
                {
                    matchingThreshold = matcher.MatchingThreshold;
                    fusionType = matcher.FusionType;
                }
                // Both reads share one try block. If reading FusionType throws, the threshold from
                // Settings is kept but the fusion mode stays at the matcher default.
                try
                {
                    matchingThreshold = settings.MatchingThreshold;
                    fusionType = settings.FusionType;
                }
                catch { }
                parameters.AddParameter(0, 100, matchingThreshold);
                parameters.AddParameter(0, 200, (uint)fusionType);

                bool usePreV4Parameters = false;
                try { usePreV4Parameters = settings.UsePreV4Parameters; }
                catch { }
                // Parameters are added only for the modalities that the template actually
                // contains.
                if (template.Faces != null) Neurotec.Samples.Faces.Tools.AddRemoteMatcherParametersFromApplicationSettings(parameters, usePreV4Parameters);
                if (template.Fingers != null) Neurotec.Samples.Fingers.Tools.AddRemoteMatcherParametersFromApplicationSettings(parameters, usePreV4Parameters);
                if (template.Irises != null) Neurotec.Samples.Irises.Tools.AddRemoteMatcherParametersFromApplicationSettings(parameters, usePreV4Parameters);
                if (template.Palms != null) Neurotec.Samples.Palms.Tools.AddRemoteMatcherParametersFromApplicationSettings(parameters, usePreV4Parameters);

                // If no query can be read from Settings, this built-in query is used instead.
                try
                {
                    query = settings.Query;
                }
                catch
                {
                    query = "SELECT node_id, dbid FROM node_tbl";
                }
                try
                {
                    clusterMode = settings.TaskMode;
                }
                catch { }
                try
                {
                    limit = settings.UseResultsLimit;
                }
                catch { }
                try
                {
                    resLimit = settings.ResultsLimit;
                }
                catch { }

                ClusterClient.MatchingTask task;
                try
                {
                    // A limit of 0 is passed when limiting is off. For example, with
                    // UseResultsLimit false the cluster gets 0, and with it true it gets ResultsLimit
                    // (1000 only when that setting cannot be read).
                    task = ClusterClient.Instance.StartMatchingTask(template.Save().ToByteArray(), query, clusterMode, parameters, limit ? resLimit : 0);
                    ClusterClient.Instance.IdentificationProgressChanged += IdentificationProgressChanged;
                    int templatesFound = ClusterClient.Instance.WaitMatchingTaskResult(task);
                    ClusterClient.Instance.IdentificationProgressChanged -= IdentificationProgressChanged;
                    // The bar is set to full once the wait returns, whatever the last progress
                    // event reported.
                    IdentificationProgressChanged(100, templatesFound);
                    WizardData.ClusterTask = task;
                    WizardData.ErrorMessage = "";
                }
                catch (Exception ex)
                {
                    ClusterClient.Instance.IdentificationProgressChanged -= IdentificationProgressChanged;
                    WizardData.ErrorMessage = ex.Message;
                }
                finally
                {
                    IdentificationFinished();
                }
            }
        }

        /// <summary>
        /// When called from the worker thread, the call is re-posted to the UI thread, where it
        /// moves the wizard to the next page.
        /// </summary>
        private void IdentificationFinished()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new IdentificationFinishedDelegate(IdentificationFinished));
            }
            else
            {
                _wizard.ShowNext();
            }

        }

        /// <summary>
        /// Progress is marshalled to the UI thread in the same way. The progress bar keeps its
        /// default 0–100 range, so donePercents must stay within it.
        /// </summary>
        private void IdentificationProgressChanged(int donePercents, int templatesFound)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new IdentificationProgressDelegate(IdentificationProgressChanged), donePercents, templatesFound);
            }
            else
            {
                pbIdentificationProgress.Value = donePercents;
            }
        }

        /// <summary>
        /// Only the local matcher is cancelled. In cluster mode this method does nothing.
        /// </summary>
        private void Cancel()
        {
            if (WizardData.UseLocalDb)
            {
                LocalMatcher.Instance.Cancel();
            }
        }

        #region Event handlers
        private void btnCancelIdentification_Click(object sender, System.EventArgs e)
        {
            Cancel();
        }

        /// <summary>
        /// The running search is cancelled before the wizard goes back a page.
        /// </summary>
        private void btnPrev_Click(object sender, System.EventArgs e)
        {
            Cancel();
            _wizard.ShowPrev();
        }

        private void MatchingProgressPage_PageClosed(WizardPage page)
        {
        }

        /// <summary>
        /// The wizard buttons are disabled so the user cannot navigate while the worker thread
        /// runs. Only the page's own Cancel button stays usable.
        /// </summary>
        private void MatchingProgressPage_PageOpened(WizardPage page, bool prevPageCanceled)
        {	
            _wizard.ButtonCancelEnabled = false;
            _wizard.ButtonNextEnabled = false;
            _wizard.ButtonPreviousEnabled = false;
            _wizard.ButtonSettingsEnabled = false;

            new Thread(IdentificationThread).Start();
        }
        #endregion

        #region Disposable
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Designer components are disposed only on an explicit Dispose, not during
            // finalization.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.pbIdentificationProgress = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancelIdentification = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pbIdentificationProgress
            // 
            this.pbIdentificationProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pbIdentificationProgress.Location = new System.Drawing.Point(135, 110);
            this.pbIdentificationProgress.Name = "pbIdentificationProgress";
            this.pbIdentificationProgress.Size = new System.Drawing.Size(477, 23);
            this.pbIdentificationProgress.Step = 1;
            this.pbIdentificationProgress.TabIndex = 11;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(19, 115);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(110, 13);
            this.label1.TabIndex = 12;
            this.label1.Text = "Identification progress";
            // 
            // btnCancelIdentification
            // 
            this.btnCancelIdentification.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancelIdentification.Location = new System.Drawing.Point(618, 110);
            this.btnCancelIdentification.Name = "btnCancelIdentification";
            this.btnCancelIdentification.Size = new System.Drawing.Size(75, 23);
            this.btnCancelIdentification.TabIndex = 13;
            this.btnCancelIdentification.Text = "Cancel";
            this.btnCancelIdentification.UseVisualStyleBackColor = true;
            this.btnCancelIdentification.Click += new System.EventHandler(this.btnCancelIdentification_Click);
            // 
            // MatchingProgressPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.pbIdentificationProgress);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCancelIdentification);
            this.Name = "MatchingProgressPage";
            this.PageName = "Matching progress";
            this.Size = new System.Drawing.Size(710, 318);
            this.Title = "Identification using local data";
            this.PageOpened += new WizardPage.WizardPageOpenEvent(this.MatchingProgressPage_PageOpened);
            this.PageClosed += new WizardPage.WizardPageCloseEvent(this.MatchingProgressPage_PageClosed);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
