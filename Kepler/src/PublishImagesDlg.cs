/*
 * Collects image files into a list, checks each one, and publishes them on a background thread to
 * a server picked in ExpressServerBrowser. The form switches among three stacked panels through
 * SetCurrentContext: GroupImages for building the list, GroupExpressServer, and GroupProcess for
 * progress. Only the active panel is visible. Files added by button or by drag-drop pass through
 * AddImageToPublish and ValidateImageFile, and publishing checks every listed file again before
 * the worker starts. The public Set* and PublishFinished methods can be called from another
 * thread, and stopping is signalled through two static flags that live beyond one instance.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace Kepler
{
        public partial class PublishImagesDlg : System.Windows.Forms.Form
        {
                /// <summary>
                /// Selects which panel SetCurrentContext shows. None is the starting value, so the
                /// first switch is never skipped as a repeat, and None or MAX leave all three
                /// groups hidden.
                /// </summary>
                private enum ContextENUM
                {
                        None = 0,
                        ImageSelection,
                        ExpressServer,
                        Process,
                        MAX
                }

                private System.Windows.Forms.Label LabelSourceImages;
                private System.Windows.Forms.ListView ListViewImages;
                private System.Windows.Forms.Button BtnCancel;
                private System.Windows.Forms.Button BtnPublishToExpressServer;
                private System.Windows.Forms.Button BtnRemoveImages;
                private System.Windows.Forms.Button BtnAddImages;
                private System.Windows.Forms.GroupBox GroupImages;
                private System.Windows.Forms.GroupBox GroupExpressServer;
                private System.Windows.Forms.GroupBox GroupProcess;
                private System.Windows.Forms.Button BtnESPublish;
                private System.Windows.Forms.Button BtnESReturnToImages;
                private System.Windows.Forms.Label LabelSelectExpressServer;
                private System.Windows.Forms.Label StaticCurrentImage;
                private System.Windows.Forms.Label StaticTotalImages;
                private System.Windows.Forms.Button BtnCancelCurrent;
                private System.Windows.Forms.Button BtnCancelAll;
                private System.Windows.Forms.ProgressBar ProgressAll;
                private System.Windows.Forms.ProgressBar ProgressCurrent;
                private System.Windows.Forms.ColumnHeader ImageHeader;
                private System.Windows.Forms.RichTextBox RichTextOutput;
                private System.Windows.Forms.Button BtnPublishMore;
                private System.ComponentModel.Container components = null;

                // cancel jobs:
                public static bool bCANCELCURRENTJOB = false;
                /// <summary>
                /// Read by the publishing thread with no lock. Cancel All sets both flags so the
                /// running file stops as well as the queue.
                /// </summary>
                public static bool bCANCELALLJOBS = false;

                /// <summary>
                /// The panel now shown. SetCurrentContext compares against it to skip repeats, and
                /// BtnCancel_Click reads it to decide whether a run may be active.
                /// </summary>
                private ContextENUM m_eiCurrentContext = ContextENUM.None;

                /// <summary>
                /// Created in PublishImagesDlg_Load, so it is null before the form loads.
                /// GetLogFile returns it as is, and Dispose releases it.
                /// </summary>
                private LogFileText m_pLog;

                /// <summary>
                /// The worker started by BtnPublishToExpressServer_Click, null until the first
                /// publish. A later publish replaces the reference, so Dispose joins only the most
                /// recent thread.
                /// </summary>
                private Thread m_pPublishThread;

                /// <summary>
                /// Static, so the last browsed folder carries over to later instances of the dialog
                /// within the process.
                /// </summary>
                private static string stINITIALDIRECTORY = "";

                /// <summary>
                /// Static size saved on close and restored on load; 0 means no earlier size, and
                /// the design size is then kept.
                /// </summary>
                private static int iWINDOWWIDTH = 0;
                private static int iWINDOWHEIGHT = 0;

                /// <summary>
                /// Builds the designer layout. The three groups share location (1, 5) and size
                /// 397x260, so they sit on top of each other, while Close and Publish More lie
                /// below them outside any group. All event handlers are wired here.
                /// </summary>
                private void InitializeComponent() {
                        this.LabelSourceImages = new System.Windows.Forms.Label();
                        this.ListViewImages = new System.Windows.Forms.ListView();
                        this.ImageHeader = new System.Windows.Forms.ColumnHeader();
                        this.BtnCancel = new System.Windows.Forms.Button();
                        this.BtnAddImages = new System.Windows.Forms.Button();
                        this.BtnRemoveImages = new System.Windows.Forms.Button();
                        this.BtnPublishToExpressServer = new System.Windows.Forms.Button();
                        this.GroupImages = new System.Windows.Forms.GroupBox();
                        this.GroupExpressServer = new System.Windows.Forms.GroupBox();
                        this.BtnESPublish = new System.Windows.Forms.Button();
                        this.BtnESReturnToImages = new System.Windows.Forms.Button();
                        this.LabelSelectExpressServer = new System.Windows.Forms.Label();
                        this.GroupProcess = new System.Windows.Forms.GroupBox();
                        this.RichTextOutput = new System.Windows.Forms.RichTextBox();
                        this.ProgressCurrent = new System.Windows.Forms.ProgressBar();
                        this.ProgressAll = new System.Windows.Forms.ProgressBar();
                        this.BtnCancelAll = new System.Windows.Forms.Button();
                        this.StaticCurrentImage = new System.Windows.Forms.Label();
                        this.BtnCancelCurrent = new System.Windows.Forms.Button();
                        this.StaticTotalImages = new System.Windows.Forms.Label();
                        this.BtnPublishMore = new System.Windows.Forms.Button();
                        this.GroupImages.SuspendLayout();
                        this.GroupExpressServer.SuspendLayout();
                        this.GroupProcess.SuspendLayout();
                        this.SuspendLayout();
                        // 
                        // LabelSourceImages
                        // 
                        this.LabelSourceImages.AutoSize = true;
                        this.LabelSourceImages.Location = new System.Drawing.Point(6, 13);
                        this.LabelSourceImages.Name = "LabelSourceImages";
                        this.LabelSourceImages.Size = new System.Drawing.Size(81, 13);
                        this.LabelSourceImages.TabIndex = 0;
                        this.LabelSourceImages.Text = "Source Images:";
                        this.LabelSourceImages.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                        // 
                        // ListViewImages
                        // 
                        this.ListViewImages.AllowDrop = true;
                        this.ListViewImages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
                        this.ListViewImages.AutoArrange = false;
                        this.ListViewImages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ImageHeader});
                        this.ListViewImages.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
                        this.ListViewImages.HideSelection = false;
                        this.ListViewImages.LabelWrap = false;
                        this.ListViewImages.Location = new System.Drawing.Point(8, 32);
                        this.ListViewImages.Name = "ListViewImages";
                        this.ListViewImages.Size = new System.Drawing.Size(200, 216);
                        this.ListViewImages.TabIndex = 1;
                        this.ListViewImages.UseCompatibleStateImageBehavior = false;
                        this.ListViewImages.View = System.Windows.Forms.View.Details;
                        this.ListViewImages.DragDrop += new System.Windows.Forms.DragEventHandler(this.ListViewImages_DragDrop);
                        this.ListViewImages.DragEnter += new System.Windows.Forms.DragEventHandler(this.ListViewImages_DragEnter);
                        this.ListViewImages.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ListViewImages_KeyDown);
                        this.ListViewImages.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ListViewImages_KeyUp);
                        this.ListViewImages.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ListViewImages_MouseUp);
                        // 
                        // ImageHeader
                        // 
                        this.ImageHeader.Text = "Images";
                        // 
                        // BtnCancel
                        // 
                        this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
                        this.BtnCancel.Location = new System.Drawing.Point(317, 271);
                        this.BtnCancel.Name = "BtnCancel";
                        this.BtnCancel.Size = new System.Drawing.Size(75, 23);
                        this.BtnCancel.TabIndex = 3;
                        this.BtnCancel.Text = "Close";
                        this.BtnCancel.UseVisualStyleBackColor = true;
                        this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
                        // 
                        // BtnAddImages
                        // 
                        this.BtnAddImages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
                        this.BtnAddImages.Location = new System.Drawing.Point(221, 32);
                        this.BtnAddImages.Name = "BtnAddImages";
                        this.BtnAddImages.Size = new System.Drawing.Size(162, 23);
                        this.BtnAddImages.TabIndex = 2;
                        this.BtnAddImages.Text = "Add Images To Publish...";
                        this.BtnAddImages.UseVisualStyleBackColor = true;
                        this.BtnAddImages.Click += new System.EventHandler(this.BtnAddImages_Click);
                        // 
                        // BtnRemoveImages
                        // 
                        this.BtnRemoveImages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
                        this.BtnRemoveImages.Location = new System.Drawing.Point(221, 62);
                        this.BtnRemoveImages.Name = "BtnRemoveImages";
                        this.BtnRemoveImages.Size = new System.Drawing.Size(162, 23);
                        this.BtnRemoveImages.TabIndex = 3;
                        this.BtnRemoveImages.Text = "Remove Selected Images";
                        this.BtnRemoveImages.UseVisualStyleBackColor = true;
                        this.BtnRemoveImages.Click += new System.EventHandler(this.BtnRemoveImages_Click);
                        // 
                        // BtnPublishToExpressServer
                        // 
                        this.BtnPublishToExpressServer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
                        this.BtnPublishToExpressServer.Location = new System.Drawing.Point(221, 225);
                        this.BtnPublishToExpressServer.Name = "BtnPublishToExpressServer";
                        this.BtnPublishToExpressServer.Size = new System.Drawing.Size(162, 23);
                        this.BtnPublishToExpressServer.TabIndex = 5;
                        this.BtnPublishToExpressServer.Text = "Publish To Express Server...";
                        this.BtnPublishToExpressServer.UseVisualStyleBackColor = true;
                        this.BtnPublishToExpressServer.Click += new System.EventHandler(this.BtnPublishToExpressServer_Click);
                        // 
                        // GroupImages
                        // 
                        this.GroupImages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
                        this.GroupImages.Controls.Add(this.BtnPublishToExpressServer);
                        this.GroupImages.Controls.Add(this.LabelSourceImages);
                        this.GroupImages.Controls.Add(this.ListViewImages);
                        this.GroupImages.Controls.Add(this.BtnRemoveImages);
                        this.GroupImages.Controls.Add(this.BtnAddImages);
                        this.GroupImages.Location = new System.Drawing.Point(1, 5);
                        this.GroupImages.Name = "GroupImages";
                        this.GroupImages.Size = new System.Drawing.Size(397, 260);
                        this.GroupImages.TabIndex = 4;
                        this.GroupImages.TabStop = false;
                        // 
                        // GroupExpressServer
                        // 
                        this.GroupExpressServer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
                        this.GroupExpressServer.Controls.Add(this.BtnESPublish);
                        this.GroupExpressServer.Controls.Add(this.BtnESReturnToImages);
                        this.GroupExpressServer.Controls.Add(this.LabelSelectExpressServer);
                        this.GroupExpressServer.Location = new System.Drawing.Point(1, 5);
                        this.GroupExpressServer.Name = "GroupExpressServer";
                        this.GroupExpressServer.Size = new System.Drawing.Size(397, 260);
                        this.GroupExpressServer.TabIndex = 6;
                        this.GroupExpressServer.TabStop = false;
                        // 
                        // BtnESPublish
                        // 
                        this.BtnESPublish.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
                        this.BtnESPublish.Location = new System.Drawing.Point(280, 228);
                        this.BtnESPublish.Name = "BtnESPublish";
                        this.BtnESPublish.Size = new System.Drawing.Size(102, 23);
                        this.BtnESPublish.TabIndex = 5;
                        this.BtnESPublish.Text = "Publish Images";
                        this.BtnESPublish.UseVisualStyleBackColor = true;
                        this.BtnESPublish.Click += new System.EventHandler(this.BtnESPublish_Click);
                        // 
                        // BtnESReturnToImages
                        // 
                        this.BtnESReturnToImages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
                        this.BtnESReturnToImages.Location = new System.Drawing.Point(14, 228);
                        this.BtnESReturnToImages.Name = "BtnESReturnToImages";
                        this.BtnESReturnToImages.Size = new System.Drawing.Size(165, 23);
                        this.BtnESReturnToImages.TabIndex = 4;
                        this.BtnESReturnToImages.Text = "Return To Image Selection";
                        this.BtnESReturnToImages.UseVisualStyleBackColor = true;
                        this.BtnESReturnToImages.Click += new System.EventHandler(this.BtnESReturnToImages_Click);
                        // 
                        // LabelSelectExpressServer
                        // 
                        this.LabelSelectExpressServer.AutoSize = true;
                        this.LabelSelectExpressServer.Location = new System.Drawing.Point(13, 20);
                        this.LabelSelectExpressServer.Name = "LabelSelectExpressServer";
                        this.LabelSelectExpressServer.Size = new System.Drawing.Size(189, 13);
                        this.LabelSelectExpressServer.TabIndex = 3;
                        this.LabelSelectExpressServer.Text = "Select an Express Server to publish to:";
                        // 
                        // GroupProcess
                        // 
                        this.GroupProcess.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
                        this.GroupProcess.Controls.Add(this.RichTextOutput);
                        this.GroupProcess.Controls.Add(this.ProgressCurrent);
                        this.GroupProcess.Controls.Add(this.ProgressAll);
                        this.GroupProcess.Controls.Add(this.BtnCancelAll);
                        this.GroupProcess.Controls.Add(this.StaticCurrentImage);
                        this.GroupProcess.Controls.Add(this.BtnCancelCurrent);
                        this.GroupProcess.Controls.Add(this.StaticTotalImages);
                        this.GroupProcess.Location = new System.Drawing.Point(1, 5);
                        this.GroupProcess.Name = "GroupProcess";
                        this.GroupProcess.Size = new System.Drawing.Size(397, 260);
                        this.GroupProcess.TabIndex = 7;
                        this.GroupProcess.TabStop = false;
                        // 
                        // RichTextOutput
                        // 
                        this.RichTextOutput.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
                        this.RichTextOutput.DetectUrls = false;
                        this.RichTextOutput.HideSelection = false;
                        this.RichTextOutput.Location = new System.Drawing.Point(12, 140);
                        this.RichTextOutput.Name = "RichTextOutput";
                        this.RichTextOutput.ReadOnly = true;
                        this.RichTextOutput.Size = new System.Drawing.Size(371, 110);
                        this.RichTextOutput.TabIndex = 18;
                        this.RichTextOutput.Text = "";
                        // 
                        // ProgressCurrent
                        // 
                        this.ProgressCurrent.Location = new System.Drawing.Point(12, 75);
                        this.ProgressCurrent.Name = "ProgressCurrent";
                        this.ProgressCurrent.Size = new System.Drawing.Size(230, 23);
                        this.ProgressCurrent.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
                        this.ProgressCurrent.TabIndex = 17;
                        // 
                        // ProgressAll
                        // 
                        this.ProgressAll.Location = new System.Drawing.Point(12, 15);
                        this.ProgressAll.Name = "ProgressAll";
                        this.ProgressAll.Size = new System.Drawing.Size(230, 23);
                        this.ProgressAll.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
                        this.ProgressAll.TabIndex = 16;
                        // 
                        // BtnCancelAll
                        // 
                        this.BtnCancelAll.Location = new System.Drawing.Point(253, 15);
                        this.BtnCancelAll.Name = "BtnCancelAll";
                        this.BtnCancelAll.Size = new System.Drawing.Size(130, 23);
                        this.BtnCancelAll.TabIndex = 9;
                        this.BtnCancelAll.Text = "Cancel All";
                        this.BtnCancelAll.Click += new System.EventHandler(this.BtnCancelAll_Click);
                        // 
                        // StaticCurrentImage
                        // 
                        this.StaticCurrentImage.Location = new System.Drawing.Point(9, 101);
                        this.StaticCurrentImage.Name = "StaticCurrentImage";
                        this.StaticCurrentImage.Size = new System.Drawing.Size(374, 20);
                        this.StaticCurrentImage.TabIndex = 12;
                        this.StaticCurrentImage.Text = "Current Image: XXX";
                        this.StaticCurrentImage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                        // 
                        // BtnCancelCurrent
                        // 
                        this.BtnCancelCurrent.Location = new System.Drawing.Point(253, 75);
                        this.BtnCancelCurrent.Name = "BtnCancelCurrent";
                        this.BtnCancelCurrent.Size = new System.Drawing.Size(130, 23);
                        this.BtnCancelCurrent.TabIndex = 10;
                        this.BtnCancelCurrent.Text = "Cancel Current Image";
                        this.BtnCancelCurrent.Click += new System.EventHandler(this.BtnCancelCurrent_Click);
                        // 
                        // StaticTotalImages
                        // 
                        this.StaticTotalImages.Location = new System.Drawing.Point(12, 41);
                        this.StaticTotalImages.Name = "StaticTotalImages";
                        this.StaticTotalImages.Size = new System.Drawing.Size(230, 20);
                        this.StaticTotalImages.TabIndex = 11;
                        this.StaticTotalImages.Text = "Image X of N";
                        this.StaticTotalImages.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                        // 
                        // BtnPublishMore
                        // 
                        this.BtnPublishMore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
                        this.BtnPublishMore.Location = new System.Drawing.Point(6, 271);
                        this.BtnPublishMore.Name = "BtnPublishMore";
                        this.BtnPublishMore.Size = new System.Drawing.Size(130, 23);
                        this.BtnPublishMore.TabIndex = 8;
                        this.BtnPublishMore.Text = "Publish More Images";
                        this.BtnPublishMore.UseVisualStyleBackColor = true;
                        this.BtnPublishMore.Click += new System.EventHandler(this.BtnPublishMore_Click);
                        // 
                        // PublishImagesDlg
                        // 
                        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                        this.ClientSize = new System.Drawing.Size(397, 298);
                        this.Controls.Add(this.GroupImages);
                        this.Controls.Add(this.BtnPublishMore);
                        this.Controls.Add(this.GroupExpressServer);
                        this.Controls.Add(this.BtnCancel);
                        this.Controls.Add(this.GroupProcess);
                        this.MaximizeBox = false;
                        this.MinimizeBox = false;
                        this.Name = "PublishImagesDlg";
                        this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
                        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                        this.Text = "Publish Images";
                        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PublishImagesDlg_FormClosing);
                        this.Load += new System.EventHandler(this.PublishImagesDlg_Load);
                        this.GroupImages.ResumeLayout(false);
                        this.GroupImages.PerformLayout();
                        this.GroupExpressServer.ResumeLayout(false);
                        this.GroupExpressServer.PerformLayout();
                        this.GroupProcess.ResumeLayout(false);
                        this.ResumeLayout(false);
                }
                #region Publish Images Dialog Override Methods
		/// <summary>
		/// The context starts at None so that the Load handler's switch to ImageSelection is not
		/// treated as a repeat and skipped.
		/// </summary>
		public PublishImagesDlg() {
			InitializeComponent();
			m_eiCurrentContext = ContextENUM.None;
                        m_pPublishThread = null;
		}

		private void PublishImagesDlg_Load(object sender, EventArgs e) {
			this.Icon = Globals.GetIcon();
			// The design size becomes the minimum before any restore, so a saved size can only
			// grow the window, never shrink it below the layout.
			this.MinimumSize = this.Size;
			// Each dimension is chosen on its own as the larger of the current size and the saved
			// size. For example, a 413x337 window with a saved 600x300 becomes 600x337, and a
			// saved 0 keeps the current size.
			int width = this.Size.Width;
			int num = this.Size.Height;
			if (PublishImagesDlg.iWINDOWWIDTH > this.Size.Width) {
				width = PublishImagesDlg.iWINDOWWIDTH;
			} else {
				width = this.Size.Width;
			}
			if (PublishImagesDlg.iWINDOWHEIGHT > this.Size.Height) {
				num = PublishImagesDlg.iWINDOWHEIGHT;
			} else {
				num = this.Size.Height;
			}
			this.Size = new System.Drawing.Size(width, num);
			// The list starts empty on every load; only the folder and the window size carry over
			// from an earlier instance.
			ListViewImages.Items.Clear();
			// Shows the image panel and runs RefreshImageSelection, which disables Remove and
			// Publish because the list is empty.
			SetCurrentContext(ContextENUM.ImageSelection);
                        // Logging is optional: a failed Initialize skips only the header. m_pLog
                        // keeps the object and is still handed out by GetLogFile and disposed
                        // later.
                        if (null != (m_pLog = new LogFileText(LogTypeENUM.Publish))
                            && m_pLog.Initialize()) {
                                m_pLog.SessionLogHeader();
                        }
		}

		/// <summary>
		/// Teardown runs in order: designer components, then the stop signal and join, then the
		/// log, then the base form. The attribute lets the catch around Join also receive
		/// corrupted-state exceptions.
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
			if (disposing) {
				System.ComponentModel.IContainer components = this.components;
				if (components != null) {
					components.Dispose();
				}
				// The cancel flags are static, so this also signals any other instance and stays
				// set after the dialog closes until something clears it.
				bCANCELALLJOBS = true;
                                // wait for the publish thread to return
                                try {
                                        // Stop is signalled before joining: the publish loop sees
                                        // bCANCELALLJOBS and returns, so Join does not block
                                        // forever. Any exception from Join is swallowed so the
                                        // rest of disposal still runs, including the log.
                                        if (null != m_pPublishThread) m_pPublishThread.Join();
                                } catch (System.Exception) { }

                                // The log is disposed only after the join returns, so it is not
                                // released while the worker thread is still running.
                                if (null != m_pLog) { m_pLog.Dispose(); }
			}
			base.Dispose(disposing);
		}
		#endregion

                private void BtnCancel_Click(object sender, System.EventArgs e) {
                        // flag is the constant true. It is compared with Enabled and stored in
                        // both cancel flags.
                        bool flag = true;
                        // A confirmation is shown only while a run is active. PublishFinished
                        // disables BtnCancelAll, so after completion Close exits without asking.
                        if (m_eiCurrentContext == ContextENUM.Process && BtnCancelAll.Enabled == flag) {
                                if (MessageBox.Show(this, Strings.GetString("CLOSE_WHILE_PUBLISHING"),
                                        Strings.GetString("MSGBOX_TITLE"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                                {
                                        return;
                                }
                                // Both flags are set so the worker abandons the current file and
                                // the rest before the form closes; Dispose then joins the thread.
                                bCANCELALLJOBS = flag;
                                bCANCELCURRENTJOB = flag;
                        }
                        // Close raises FormClosing, which saves the window size for the next
                        // instance.
                        base.DialogResult = DialogResult.Cancel;
                        this.Close();
                }

		private void BtnAddImages_Click(object sender, System.EventArgs e) {
			OpenFileDialog openFileDialog = null;
			try {
				openFileDialog = new OpenFileDialog();
				openFileDialog.Multiselect = true;
				openFileDialog.CheckFileExists = true;
				openFileDialog.CheckPathExists = true;
				openFileDialog.ValidateNames = true;
				openFileDialog.Title = Strings.GetString("ADD_PUBLISH_IMAGE_TITLE");
				// The filter is the three localized filters joined with the separator. The chosen
				// index is stored in PREFS after OK and offered again next time.
				string stString = Strings.GetString("FILTER_SEPARATOR");
                                openFileDialog.Filter = Strings.GetString("MRSID_FILTER")
                                        + stString + Strings.GetString("J2K_FILTER")
                                        + stString + Strings.GetString("ALL_FILTER");
				openFileDialog.FilterIndex = Globals.PREFS.iLastPublishFilterIndex;
				openFileDialog.InitialDirectory = PublishImagesDlg.stINITIALDIRECTORY;
				try {
					if (openFileDialog.ShowDialog() == DialogResult.OK) {
						// Repaints the form behind the closed file dialog before the validation
						// loop, which may be slow.
						this.Refresh();
						Globals.PREFS.iLastPublishFilterIndex = openFileDialog.FilterIndex;
						using (KeplerWaitCursor keplerWaitCursor = new KeplerWaitCursor()) {
							string text = "";
							string[] fileNames = openFileDialog.FileNames;
							// Sorted before adding, so the list order, and with it the folder
							// remembered from the first name, does not depend on selection order.
							Array.Sort<string>(fileNames);
							int num = fileNames.Length;
							// Names are trimmed after sorting, so leading spaces can still affect
							// the order.
							for (int j = 0; j < num; j++) {
								fileNames[j] = fileNames[j].Trim();
							}
							for (int i = 0; i < num; i++) {
								text = fileNames[i];
								if (i == 0) {
									// The remembered folder is taken from the first name after
									// sorting.
									PublishImagesDlg.stINITIALDIRECTORY = Path.GetDirectoryName(text);
								}
                                                                // BAIL from validation stops the whole batch; files
                                                                // already added stay in the list.
                                                                if (AddImageToPublish(text) == StatusENUM.BAIL) {
									break;
								}
							}
							RefreshImageSelection();
                                                        // Returning inside the using still disposes the wait
                                                        // cursor and, through the outer finally, the dialog.
                                                        return;
						}
					}
				} catch (InvalidOperationException) {
                                        // An InvalidOperationException from showing the dialog or
                                        // from the loop gets the too-many-files message. Files
                                        // added before it stay in the list, but
                                        // RefreshImageSelection is not run.
                                        global::Module1.ShowMessage(Strings.GetString("ERROR_TOOMANYJOBFILES"),true);
				}
			} finally {
				// The dialog is disposed on every path, including the early return and the caught
				// exception.
				if (openFileDialog != null) {
					((IDisposable)openFileDialog).Dispose();
				}
			}
		}

		private void BtnRemoveImages_Click(object sender, System.EventArgs e) {
			int count = this.ListViewImages.SelectedItems.Count;
			// With nothing selected, for example Delete pressed with no selection, nothing
			// changes.
			if (count > 0) {
				using (KeplerWaitCursor keplerWaitCursor = new KeplerWaitCursor()) {
					// Removal runs from the end of SelectedItems, since each Remove shrinks that
					// collection; a forward index would skip items or run out of range.
					for (int i = count - 1; i >= 0; i--) {
						this.ListViewImages.Items.Remove(this.ListViewImages.SelectedItems[i]);
					}
					RefreshImageSelection();
					// Focus goes back to the list so Delete and Ctrl+A keep working after the
					// button is clicked.
					this.ListViewImages.Focus();
				}
			}
		}

		private void ListViewImages_DragDrop(object sender, System.Windows.Forms.DragEventArgs e) {
			if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
				using (KeplerWaitCursor keplerWaitCursor = new KeplerWaitCursor()) {
					// Unlike the Add button, dropped names are not trimmed and the remembered
					// folder is left unchanged.
					string[] array = (string[])e.Data.GetData(DataFormats.FileDrop);
					Array.Sort<string>(array);
					int num = array.Length;
					for (int i = 0; i < num; i++) {
                                                if (AddImageToPublish(array[i]) == StatusENUM.BAIL) {
							break;
						}
					}
					// The refresh runs even after a BAIL, so the buttons match whatever was added.
					RefreshImageSelection();
				}
			}
		}

		/// <summary>
		/// The drop is refused unless every dropped file is guessed as MG4 lidar or MrSID. One
		/// other file blocks the whole drop.
		/// </summary>
		private void ListViewImages_DragEnter(object sender, System.Windows.Forms.DragEventArgs e) {
			if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                                string[] array = (string[])e.Data.GetData(DataFormats.FileDrop);
				int num = array.Length;
				int i = 0;
				// An empty drop array falls through to Copy.
				while (i < num) {
                                        // Only MG4_LIDAR and MRSID pass here, although
                                        // ValidateImageFile also accepts JPEG2000, LAS and LAZ.
                                        // Files of those formats can only be added through the
                                        // button.
                                        GeoEngineCLR.MDataSource.FileFormat format = GeoEngineCLR.MDataSource.GuessFormat(array[i]);
					if (format != GeoEngineCLR.MDataSource.FileFormat.MG4_LIDAR
						&& format != GeoEngineCLR.MDataSource.FileFormat.MRSID) {
						e.Effect = DragDropEffects.None;
						return;
					}
					i++;
				}
				e.Effect = DragDropEffects.Copy;
				return;
			}
			e.Effect = DragDropEffects.None;
		}

		/// <summary>
		/// Mouse and key releases re-run RefreshImageSelection so that Remove follows the current
		/// selection.
		/// </summary>
		private void ListViewImages_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			RefreshImageSelection();
		}

		private void ListViewImages_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
			RefreshImageSelection();
		}

		private void BtnCancelAll_Click(object sender, System.EventArgs e) {
			if (System.Windows.Forms.MessageBox.Show(this, Strings.GetString("CANCEL_ALL_PUBLISH"), Strings.GetString("MSGBOX_TITLE"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes) {
				// Both flags stay set until BtnPublishToExpressServer_Click clears them for the
				// next run. Answering No sets nothing.
				PublishImagesDlg.bCANCELALLJOBS = true;
				PublishImagesDlg.bCANCELCURRENTJOB = true;
			}
		}

		private void BtnCancelCurrent_Click(object sender, System.EventArgs e) {
			if (System.Windows.Forms.MessageBox.Show(this, Strings.GetString("CANCEL_CURRENT_PUBLISH"), Strings.GetString("MSGBOX_TITLE"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes) {
				// Only the current-file flag is set; bCANCELALLJOBS keeps its value.
				PublishImagesDlg.bCANCELCURRENTJOB = true;
			}
		}

		private void PublishImagesDlg_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
			// Saved on every close, including a close during publishing. The next instance reads
			// these in PublishImagesDlg_Load.
			PublishImagesDlg.iWINDOWWIDTH = this.Size.Width;
			PublishImagesDlg.iWINDOWHEIGHT = this.Size.Height;
		}

		private void ListViewImages_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode == System.Windows.Forms.Keys.Delete) {
				// Passes null EventArgs; the click handler does not read them.
				this.BtnRemoveImages_Click(sender, null);
				return;
			}
			// Ctrl+A selects every item; the KeyUp handler then refreshes the Remove button.
			if (e.Control && e.KeyCode == System.Windows.Forms.Keys.A) {
				int count = this.ListViewImages.Items.Count;
				for (int i = 0; i < count; i++) {
					this.ListViewImages.Items[i].Selected = true;
				}
			}
		}

		/// <summary>
		/// Returns to the image panel with the list kept, unlike BtnPublishMore_Click, which clears
		/// it.
		/// </summary>
		private void BtnESReturnToImages_Click(object sender, System.EventArgs e) {
			SetCurrentContext(ContextENUM.ImageSelection);
		}

		private void BtnESPublish_Click(object sender, System.EventArgs e) {
			// Only switches panels and starts no thread. The worker is started from
			// BtnPublishToExpressServer_Click.
			SetCurrentContext(ContextENUM.Process);
		}

		private void BtnPublishMore_Click(object sender, System.EventArgs e) {
			// The list is cleared before the switch, so the next run starts empty. Going from
			// Process to ImageSelection is not a repeat, so the panel refresh runs.
			ListViewImages.Items.Clear();
			SetCurrentContext(ContextENUM.ImageSelection);
		}

                // PUBLIC INTERFACE FOR PUBLISHING
		public void SetAllJobsRange(int iNumJobs) {
			// From another thread the call is posted with BeginInvoke and returns at once. The
			// update then runs later on the UI thread, in the order the calls were posted.
			if (this.InvokeRequired) {
                                this.BeginInvoke(new SetAllJobsRangeCallback(this.SetAllJobsRange), new object[] { iNumJobs });
				return;
			}
			this.ProgressAll.Minimum = 0;
			// A count of 0 or less gives Maximum 1, since a ProgressBar needs Maximum above
			// Minimum and no denominator may be zero.
			if (iNumJobs <= 0) {
				this.ProgressAll.Maximum = 1;
				return;
			}
			this.ProgressAll.Maximum = iNumJobs;
		}

		public void SetAllJobsProgress(int iJobNumber) {
			if (this.InvokeRequired) {
                                this.BeginInvoke(new SetAllJobsProgressCallback(this.SetAllJobsProgress), new object[] { iJobNumber});
				return;
			}
                        // Out-of-range values are dropped, not clamped, since ProgressBar.Value
                        // throws ArgumentOutOfRangeException outside Minimum..Maximum.
                        if (iJobNumber < ProgressAll.Minimum || iJobNumber > ProgressAll.Maximum) return;

                        // iJobNumber is zero-based here: job index 2 with Maximum 5 is shown as
                        // image 3 of 5.
                        ProgressAll.Value = iJobNumber;
                        // Update image count
                        StaticTotalImages.Text = string.Format(Strings.GetString("LABEL_IMAGEXOFN"),
                                iJobNumber + 1, this.ProgressAll.Maximum);
		}

		public void SetCurrentJobName(string stName) {
			if (this.InvokeRequired) {
                                this.BeginInvoke(new SetCurrentJobNameCallback(this.SetCurrentJobName), new object[] { stName });
				return;
			}
			// The name is shown after a localized prefix, with no shortening or length limit.
			this.StaticCurrentImage.Text = string.Format("{0} {1}", Strings.GetString("LABEL_CURRENTIMAGE"), stName);
		}

		public void SetCurrentJobProgress(float fPercentDone) {
			if (this.InvokeRequired) {
                                this.BeginInvoke(new SetCurrentPublishJobProgressCallback(this.SetCurrentJobProgress), new object[] { fPercentDone });
				return;
			}
                        // Convert.ToInt32 rounds half to even (12.5 gives 12); the result is then
                        // clamped into the bar's range, 0..100 by default.
                        int iValue = System.Convert.ToInt32(fPercentDone);
                        if (iValue < ProgressCurrent.Minimum) iValue = ProgressCurrent.Minimum;
                        else if (iValue > ProgressCurrent.Maximum) iValue = ProgressCurrent.Maximum;
                        // The Value is assigned only when it changes, to avoid repainting on every
                        // progress call.
                        if (this.ProgressCurrent.Value != iValue) this.ProgressCurrent.Value = iValue;

		}

		/// <summary>
		/// Disables the cancel buttons; that is how BtnCancel_Click later tells a finished run from
		/// a running one.
		/// </summary>
		public void PublishFinished() {
			if (this.InvokeRequired) {
                                this.BeginInvoke(new PublishFinishedCallback(this.PublishFinished));
				return;
			}
			// Bars are reset to 0 and disabled and both labels are cleared, undoing what
			// RefreshProcess set up.
			this.ProgressAll.Enabled = false;
			this.ProgressAll.Value = 0;
			this.ProgressCurrent.Enabled = false;
			this.ProgressCurrent.Value = 0;
			this.BtnCancelAll.Enabled = false;
			this.BtnCancelCurrent.Enabled = false;
			this.StaticTotalImages.Text = "";
			this.StaticCurrentImage.Text = "";
                        // Publish More now becomes the way back to an empty image list.
                        this.BtnPublishMore.Visible = true;
                }

                /// <summary>
                /// Returns the log even when Initialize failed, and null before the form has
                /// loaded.
                /// </summary>
                public LogFileText GetLogFile() { return m_pLog; }

		private void SetCurrentContext(ContextENUM eiContext) {
			// A repeated context is a no-op, so the Refresh* reset is not run again for the
			// current panel.
			if (m_eiCurrentContext == eiContext) {
				return;
			}
			m_eiCurrentContext = eiContext;
			// For a named context exactly one of the three flags is true; None and MAX hide all
			// three groups.
			bool flag = false;
			bool flag2 = false;
			bool flag3 = false;
			if (eiContext == ContextENUM.ImageSelection) {
				flag = true;
			} else if (eiContext == ContextENUM.ExpressServer) {
				flag2 = true;
			} else if (eiContext == ContextENUM.Process) {
				flag3 = true;
			}
			GroupImages.Visible = flag;
			GroupExpressServer.Visible = flag2;
			GroupProcess.Visible = flag3;
			// Publish More is hidden on every switch; only PublishFinished shows it again.
			BtnPublishMore.Visible = false;
			switch (eiContext) {
			case ContextENUM.ImageSelection:
				RefreshImageSelection();
				return;
			case ContextENUM.ExpressServer:
				RefreshExpressServer();
				return;
			case ContextENUM.Process:
				RefreshProcess();
				return;
			}
			// Reached only for None or MAX, since every named context returns from the switch
			// above.
			BtnCancel.Enabled = true;
		}

		/// <summary>
		/// Remove follows the selection count and Publish follows the item count.
		/// JobListWrapper.ResetListViewWidth is given the list after every change.
		/// </summary>
		private void RefreshImageSelection() {
			UpdateRemoveImages();
			UpdatePublishButtons();
			JobListWrapper.ResetListViewWidth(ListViewImages);
		}

		/// <summary>
		/// Nothing is refreshed for this panel; switching to it only changes which group is
		/// visible.
		/// </summary>
		private void RefreshExpressServer() {
		}

		private void RefreshProcess() {
			// Enables the bars and both cancel buttons for a new run. BtnCancel_Click treats an
			// enabled Cancel All as a run in progress.
			this.ProgressAll.Enabled = true;
			this.ProgressAll.Value = 0;
			this.ProgressCurrent.Enabled = true;
			this.ProgressCurrent.Value = 0;
			this.BtnCancelAll.Enabled = true;
			this.BtnCancelCurrent.Enabled = true;
			this.StaticTotalImages.Text = "";
			this.StaticCurrentImage.Text = "";
		}

		private void UpdatePublishButtons() {
			// Publish needs at least one listed item; the selection does not matter.
			this.BtnPublishToExpressServer.Enabled = this.ListViewImages.Items.Count > 0;
		}

		private void UpdateRemoveImages() {
			this.BtnRemoveImages.Enabled = this.ListViewImages.SelectedItems.Count > 0;
		}

		private void EnableCurrentJobProgress([MarshalAs(UnmanagedType.U1)] bool bEnable) {
			// Turns the current-file bar and its cancel button on or off together.
			this.ProgressCurrent.Enabled = bEnable;
			this.BtnCancelCurrent.Enabled = bEnable;
		}

                /// <summary>
                /// Creates a data source for each listed path and sets the out flags by kind: lidar
                /// MG4, LAS or LAZ, and raster MG4 through the MrSID raster sub-format. It returns
                /// true when any flag is set, and an empty list gives false with all three flags
                /// false.
                /// </summary>
                [return: MarshalAs(UnmanagedType.U1)]
                private unsafe bool CheckListViewFiles(bool* hasRasterMG4s, bool* hasLidarMG4s, bool* hasLASorLAZs) {
                        *hasRasterMG4s = false;
                        *hasLidarMG4s = false;
                        *hasLASorLAZs = false;
                        foreach (ListViewItem item in this.ListViewImages.Items) {
                                // Each source is created with an Unknown format hint, and its
                                // format is then read back from the created source.
                                GeoEngineCLR.MDataSource const_src = GeoEngineCLR.MDataSource.create(item.Text, GeoEngineCLR.MDataSource.FileFormat.Unknown);
                                GeoEngineCLR.MDataSource.FileFormat format = const_src.Format;
                                if (const_src.IsLidarInput) {
                                        if (format == GeoEngineCLR.MDataSource.FileFormat.MG4_LIDAR) {
                                                *hasLidarMG4s = true;
                                        } else if (format == GeoEngineCLR.MDataSource.FileFormat.LAS
                                                || format == GeoEngineCLR.MDataSource.FileFormat.LAZ) {
                                                *hasLASorLAZs = true;
                                        }
                                } else if (const_src.IsRasterInput) {
                                        // Raster inputs that are not MMrSIDRasterSource give null
                                        // here and set no flag.
                                        GeoEngineCLR.MMrSIDRasterSource rasterSrc
                                                = const_src as GeoEngineCLR.MMrSIDRasterSource;
                                        if (rasterSrc != null) {
                                                GeoEngineCLR.MMrSIDRasterSource.SubFormatType subformat = rasterSrc.SubFormat;
                                                if (subformat == GeoEngineCLR.MMrSIDRasterSource.SubFormatType.MG4) {
                                                        *hasRasterMG4s = true;
                                                }
                                        }
                                }
                        }
                        // For example, one LAS file plus one raster MG4 sets hasLASorLAZs and
                        // hasRasterMG4s and returns true.
                        return *hasRasterMG4s || *hasLidarMG4s || *hasLASorLAZs;
                }

		/// <summary>
		/// Asks where to publish, then publishes the listed images there on a separate thread
		/// while the dialog shows the progress. Every image is checked again first.
		/// </summary>
		private unsafe void BtnPublishToExpressServer_Click(object sender, System.EventArgs e) {
			System.Collections.ArrayList arrFiles = new System.Collections.ArrayList();
			foreach (ListViewItem item in this.ListViewImages.Items) {
				// The ExpressServer context skips the duplicate check. The first file that is not
				// GX_OK stops the publish before anything starts, whether its message got OK or
				// Cancel.
				if (ValidateImageFile(item.Text, ContextENUM.ExpressServer) != StatusENUM.GX_OK) {
					return;
				}
				arrFiles.Add(item.Text);
			}
			using (ExpressServerBrowser browser = new ExpressServerBrowser(new SelectionProperties(), null, true, false)) {
				// Cancelling the server browser leaves the list and the panel as they were.
				if (browser.ShowDialog(this) != DialogResult.OK) {
					return;
				}
				ExpressServerCredentials credentials = new ExpressServerCredentials();
				browser.GetCredentials(ref credentials);
				// The catalog's SRS reads "EPSG:n"; any other SRS gives 0, which the server does
				// not compare.
				int iSRID = 0;
				string stSRS = browser.GetSRS();
				// For example, "EPSG:4326" gives 4326, while "epsg:abc" fails TryParse and leaves
				// 0.
				if (stSRS != null && stSRS.StartsWith("EPSG:", StringComparison.OrdinalIgnoreCase)) {
					int.TryParse(stSRS.Substring(5), out iSRID);
				}
				// The flags are cleared only here, just before a new run, so a cancel left over
				// from an earlier run or from Dispose does not stop this one.
				PublishImagesDlg.bCANCELALLJOBS = false;
				PublishImagesDlg.bCANCELCURRENTJOB = false;
				// Switching to Process runs RefreshProcess, which enables the cancel buttons
				// before the worker starts.
				SetCurrentContext(ContextENUM.Process);
				// The thread object copies the server settings, so the browser can go.
				ExpressServerPublishThread publisher = new ExpressServerPublishThread(browser.GetExpressServerParams(),
					credentials, iSRID, browser.GetUploadLimit(), arrFiles, this);
				// The lambda owns publisher and disposes it when Run returns or throws. A new
				// Thread is a foreground thread by default, and Dispose joins it.
				m_pPublishThread = new Thread(() => { using (publisher) { publisher.Run(); } });
				m_pPublishThread.Start();
			}
		}

		/// <summary>
		/// An image can be published when it exists and is a MrSID image or point cloud, a JPEG 2000
		/// image, or a LAS or LAZ file. While adding, an image already listed is skipped without a
		/// message. A rejected image is reported; cancelling that message gives BAIL, which stops
		/// the batch.
		/// </summary>
		private StatusENUM ValidateImageFile(string stImage, ContextENUM eiContext) {
			// Only the adding path (None) checks for duplicates, comparing the full text without
			// regard to case: C:\A.sid and c:\a.SID count as the same file.
			if (eiContext == ContextENUM.None) {
				foreach (ListViewItem item in this.ListViewImages.Items) {
					if (string.Compare(item.Text, stImage, true) == 0) {
						return StatusENUM.NOMSG;
					}
				}
			}
			string stError = null;
			// The format is guessed before the existence test but is only used when the file
			// exists.
			GeoEngineCLR.MDataSource.FileFormat format = GeoEngineCLR.MDataSource.GuessFormat(stImage);
			if (!File.Exists(stImage)) {
				stError = Strings.GetString("ERROR_FILE_DOESNT_EXIST");
			} else if (format != GeoEngineCLR.MDataSource.FileFormat.MRSID && format != GeoEngineCLR.MDataSource.FileFormat.MG4_LIDAR
				&& format != GeoEngineCLR.MDataSource.FileFormat.JPEG2000
				&& format != GeoEngineCLR.MDataSource.FileFormat.LAS && format != GeoEngineCLR.MDataSource.FileFormat.LAZ) {
				stError = Strings.GetString("ERROR_PUBLISH_UNSUPPORTED_FILE");
			}
			if (stError == null) {
				return StatusENUM.GX_OK;
			}
			// The message shows the error, then a blank line, then the path.
			if (System.Windows.Forms.MessageBox.Show(this, string.Format("{0}\n\n{1}", stError, stImage), Strings.GetString("MSGBOX_TITLE"),
				System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Hand) == System.Windows.Forms.DialogResult.Cancel) {
				return StatusENUM.BAIL;
			}
			// OK on the message gives NOMSG, which lets the adding loops go on to the next file.
			return StatusENUM.NOMSG;
		}

		private StatusENUM AddImageToPublish(string stImage) {
			// Null or empty paths return NOMSG and are not added. Other paths are added only when
			// validation returns GX_OK; any other status goes back to the caller, where BAIL ends the
			// batch.
			if (stImage != null && stImage.Length > 0) {
				StatusENUM statusENUM;
                                if ((statusENUM = ValidateImageFile(stImage,ContextENUM.None)) != StatusENUM.GX_OK) {
                                        return statusENUM;
                                }
                                // No duplicate check is made here, so the same path can be listed
                                // twice unless validation rejects it.
                                this.ListViewImages.Items.Add(stImage);
				return StatusENUM.GX_OK;
			}
			return StatusENUM.NOMSG;
		}
        }
}
