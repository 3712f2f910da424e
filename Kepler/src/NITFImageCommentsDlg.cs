/*
 * Lets the user view and edit the NITF image comments of several encode jobs at once, for one
 * image and segment index. The constructor clones each job, reads its metadata and pushes each
 * job's comment count and nine comment slots into multi-state sets; a control is filled only when
 * its set reports a single value across all jobs. The text box and combo handlers replace a set's
 * contents with the user's value and mark it dirty. OK writes only the dirty values back into the
 * cloned jobs, which the caller reads through Jobs. m_ignoreChange stays true while the
 * constructor fills the controls, so those programmatic changes are not recorded as edits.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using GeoEngineCLR;

namespace Kepler
{
    /// <summary>
    /// Summary description for NITFImageCommentsDlg.
    /// </summary>
    public class NITFImageCommentsDlg : System.Windows.Forms.Form
    {
        //---------------------------------------------------------------------
        // Public
        //---------------------------------------------------------------------

        public NITFImageCommentsDlg( 
            System.Collections.Generic.IEnumerable<GeoEngineCLR.MEncodeJob> jobs, 
            int imageIndex, 
            int segmentIndex )
        {
            // Holds copies of the incoming jobs, so the caller's originals are never modified by
            // this dialog.
            m_jobs                  = new System.Collections.Generic.List<GeoEngineCLR.MEncodeJob>();
            m_imageIndex            = imageIndex;
            m_segmentIndex          = segmentIndex;
            // Must be true before controls are filled below, otherwise setting Text would fire
            // TextChanged and mark the comments dirty.
            m_ignoreChange          = true;
            m_isDirty               = false;
            m_edits                 = new System.Windows.Forms.TextBox[MaxNumComments];
            m_labels                = new System.Windows.Forms.Label[MaxNumComments];
            m_numCommentsState      = new GeoEngineCLR.MultiStateSet<int>();
            m_commentsState         = new GeoEngineCLR.MultiStateSet<string>[MaxNumComments];

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //
            // Add our generic code/controls here
            //
            
            //--------------------------------------
            // Initialize arrays
            //--------------------------------------
            m_edits[0]  = this.EditComment1;     m_labels[0] = this.LabelComment1;
            m_edits[1]  = this.EditComment2;     m_labels[1] = this.LabelComment2;
            m_edits[2]  = this.EditComment3;     m_labels[2] = this.LabelComment3;
            m_edits[3]  = this.EditComment4;     m_labels[3] = this.LabelComment4;
            m_edits[4]  = this.EditComment5;     m_labels[4] = this.LabelComment5;
            m_edits[5]  = this.EditComment6;     m_labels[5] = this.LabelComment6;
            m_edits[6]  = this.EditComment7;     m_labels[6] = this.LabelComment7;
            m_edits[7]  = this.EditComment8;     m_labels[7] = this.LabelComment8;
            m_edits[8]  = this.EditComment9;     m_labels[8] = this.LabelComment9;

            //--------------------------------------
            // Initialize
            //--------------------------------------
            for( int i = 0; i < MaxNumComments; i++ )
            {
                m_commentsState[i]  = new MultiStateSet<string>();
                m_edits[i].MaxLength = 80;
                // The Tag links each text box to its own state set, which lets the single shared
                // TextChanged handler find the set to update.
                m_edits[i].Tag = m_commentsState[i];
                
                // Items are the integers 0 through 8 here, plus 9 below, so an item's index equals
                // its value and SelectedIndex can be used directly as the comment count.
                this.ComboNumComments.Items.Add( i );
            }
            this.ComboNumComments.Items.Add( 9 );

            //--------------------------------------
            // Go through our set of encode jobs and
            // initialize control state.
            //--------------------------------------
            foreach( MEncodeJob job in jobs )
            {
                // Only the copy is read and later edited.
                MEncodeJob clonedJob        = job.copy();
                m_jobs.Add( clonedJob );

                // The explicit cast requires each job's DataSource to be an MRasterSource.
                MNITFImageMetadataParams metadata = 
                    ((MRasterSource) clonedJob.DataSource).GetNITFImageMetadata( m_imageIndex, m_segmentIndex );
                if( metadata != null )
                {
                    int nComments = metadata.GetNumComments();
                    m_numCommentsState.PushValue( nComments );

                    for( int i = 0; i < nComments; i++ )
                    {
                        m_commentsState[i].PushValue( metadata.GetComment( i ) );
                    }

                    // Slots past this job's count get a missing value, so every set receives
                    // exactly one entry per job and a slot used by only some jobs is not reported
                    // as a single value.
                    for( int i = nComments; i < MaxNumComments; i++ )
                    {
                        m_commentsState[i].PushMissingValue();
                    }
                }
                else
                {
                    // A job with no metadata contributes a missing value for the count and for
                    // every slot.
                    m_numCommentsState.PushMissingValue();

                    for( int i = 0; i < MaxNumComments; i++ )
                    {
                        m_commentsState[i].PushMissingValue();
                    }
                }
            }

            //--------------------------------------
            // Set control state
            //--------------------------------------
            if( m_numCommentsState.SingleValue == true )
            {
                // The shared count doubles as the combo index; for example, three comments in
                // every job selects item 3.
                this.ComboNumComments.SelectedIndex = m_numCommentsState.FirstValue;
            }
            else
            {
                // When the jobs disagree, the combo is left blank.
                this.ComboNumComments.SelectedIndex = -1;
            }

            EnableEditFields();

            for( int i = 0; i < MaxNumComments; i++ )
            {
                if( m_commentsState[i].SingleValue == true )
                {
                    // Slots whose values differ across jobs keep an empty text box.
                    m_edits[i].Text = m_commentsState[i].FirstValue;
                }

                // Clearing the dirty flags here means only user edits made after construction are
                // written back on OK.
                m_commentsState[i].IsDirty = false;
            }
            
            m_ignoreChange = false;
        }

        /// <summary>
        /// Returns the cloned jobs, which carry any changes applied by OK.
        /// </summary>
        public System.Collections.Generic.List<GeoEngineCLR.MEncodeJob> Jobs
        {
            get
            {
                return( m_jobs );
            }
        }
        

        //---------------------------------------------------------------------
        // Non-Public
        //---------------------------------------------------------------------
        private static int MaxNumComments = 9;

        private System.Windows.Forms.Button     BtnCancel;
        private System.Windows.Forms.Button     BtnOK;
        private System.Windows.Forms.TextBox    EditComment9;
        private System.Windows.Forms.TextBox    EditComment8;
        private System.Windows.Forms.TextBox    EditComment7;
        private System.Windows.Forms.TextBox    EditComment6;
        private System.Windows.Forms.TextBox    EditComment5;
        private System.Windows.Forms.TextBox    EditComment4;
        private System.Windows.Forms.TextBox    EditComment3;
        private System.Windows.Forms.TextBox    EditComment2;
        private System.Windows.Forms.TextBox    EditComment1;
        private System.Windows.Forms.Label      LabelComment9;
        private System.Windows.Forms.Label      LabelComment8;
        private System.Windows.Forms.Label      LabelComment7;
        private System.Windows.Forms.Label      LabelComment6;
        private System.Windows.Forms.Label      LabelComment5;
        private System.Windows.Forms.Label      LabelComment4;
        private System.Windows.Forms.Label      LabelComment3;
        private System.Windows.Forms.Label      LabelComment2;
        private System.Windows.Forms.Label      LabelComment1;
        private System.Windows.Forms.Label      LabelNumComments;
        private System.Windows.Forms.ComboBox   ComboNumComments;
        private System.ComponentModel.Container components = null;

        private System.Collections.Generic.List<GeoEngineCLR.MEncodeJob>   m_jobs;
        private int                             m_imageIndex;
        private int                             m_segmentIndex;
        /// <summary>
        /// True while the constructor populates controls; the handlers ignore changes while it is
        /// set.
        /// </summary>
        private bool                            m_ignoreChange;
        /// <summary>
        /// Set by any user edit; OK applies nothing unless it is true.
        /// </summary>
        private bool                            m_isDirty;

        private System.Windows.Forms.TextBox[]  m_edits;
        private System.Windows.Forms.Label[]    m_labels;
        private MultiStateSet<int>              m_numCommentsState;
        /// <summary>
        /// One state set per comment slot, indexed the same as m_edits and m_labels.
        /// </summary>
        private MultiStateSet<string>[]         m_commentsState;




        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.BtnCancel = new System.Windows.Forms.Button();
            this.BtnOK = new System.Windows.Forms.Button();
            this.EditComment9 = new System.Windows.Forms.TextBox();
            this.EditComment8 = new System.Windows.Forms.TextBox();
            this.EditComment7 = new System.Windows.Forms.TextBox();
            this.EditComment6 = new System.Windows.Forms.TextBox();
            this.EditComment5 = new System.Windows.Forms.TextBox();
            this.EditComment4 = new System.Windows.Forms.TextBox();
            this.EditComment3 = new System.Windows.Forms.TextBox();
            this.EditComment2 = new System.Windows.Forms.TextBox();
            this.EditComment1 = new System.Windows.Forms.TextBox();
            this.LabelComment9 = new System.Windows.Forms.Label();
            this.LabelComment8 = new System.Windows.Forms.Label();
            this.LabelComment7 = new System.Windows.Forms.Label();
            this.LabelComment6 = new System.Windows.Forms.Label();
            this.LabelComment5 = new System.Windows.Forms.Label();
            this.LabelComment4 = new System.Windows.Forms.Label();
            this.LabelComment3 = new System.Windows.Forms.Label();
            this.LabelComment2 = new System.Windows.Forms.Label();
            this.LabelComment1 = new System.Windows.Forms.Label();
            this.LabelNumComments = new System.Windows.Forms.Label();
            this.ComboNumComments = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // BtnCancel
            // 
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Location = new System.Drawing.Point(310, 306);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(75, 23);
            this.BtnCancel.TabIndex = 23;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // BtnOK
            // 
            this.BtnOK.Location = new System.Drawing.Point(227, 306);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(75, 23);
            this.BtnOK.TabIndex = 21;
            this.BtnOK.Text = "OK";
            this.BtnOK.UseVisualStyleBackColor = true;
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // EditComment9
            // 
            this.EditComment9.Location = new System.Drawing.Point(84, 274);
            this.EditComment9.MaxLength = 80;
            this.EditComment9.Name = "EditComment9";
            this.EditComment9.Size = new System.Drawing.Size(300, 20);
            this.EditComment9.TabIndex = 41;
            this.EditComment9.TextChanged += new System.EventHandler(this.EditComment_TextChanged);
            // 
            // EditComment8
            // 
            this.EditComment8.Location = new System.Drawing.Point(84, 246);
            this.EditComment8.MaxLength = 80;
            this.EditComment8.Name = "EditComment8";
            this.EditComment8.Size = new System.Drawing.Size(300, 20);
            this.EditComment8.TabIndex = 39;
            this.EditComment8.TextChanged += new System.EventHandler(this.EditComment_TextChanged);
            // 
            // EditComment7
            // 
            this.EditComment7.Location = new System.Drawing.Point(84, 218);
            this.EditComment7.MaxLength = 80;
            this.EditComment7.Name = "EditComment7";
            this.EditComment7.Size = new System.Drawing.Size(300, 20);
            this.EditComment7.TabIndex = 37;
            this.EditComment7.TextChanged += new System.EventHandler(this.EditComment_TextChanged);
            // 
            // EditComment6
            // 
            this.EditComment6.Location = new System.Drawing.Point(84, 190);
            this.EditComment6.MaxLength = 80;
            this.EditComment6.Name = "EditComment6";
            this.EditComment6.Size = new System.Drawing.Size(300, 20);
            this.EditComment6.TabIndex = 35;
            this.EditComment6.TextChanged += new System.EventHandler(this.EditComment_TextChanged);
            // 
            // EditComment5
            // 
            this.EditComment5.Location = new System.Drawing.Point(84, 162);
            this.EditComment5.MaxLength = 80;
            this.EditComment5.Name = "EditComment5";
            this.EditComment5.Size = new System.Drawing.Size(300, 20);
            this.EditComment5.TabIndex = 33;
            this.EditComment5.TextChanged += new System.EventHandler(this.EditComment_TextChanged);
            // 
            // EditComment4
            // 
            this.EditComment4.Location = new System.Drawing.Point(84, 134);
            this.EditComment4.MaxLength = 80;
            this.EditComment4.Name = "EditComment4";
            this.EditComment4.Size = new System.Drawing.Size(300, 20);
            this.EditComment4.TabIndex = 31;
            this.EditComment4.TextChanged += new System.EventHandler(this.EditComment_TextChanged);
            // 
            // EditComment3
            // 
            this.EditComment3.Location = new System.Drawing.Point(84, 106);
            this.EditComment3.MaxLength = 80;
            this.EditComment3.Name = "EditComment3";
            this.EditComment3.Size = new System.Drawing.Size(300, 20);
            this.EditComment3.TabIndex = 29;
            this.EditComment3.TextChanged += new System.EventHandler(this.EditComment_TextChanged);
            // 
            // EditComment2
            // 
            this.EditComment2.Location = new System.Drawing.Point(84, 78);
            this.EditComment2.MaxLength = 80;
            this.EditComment2.Name = "EditComment2";
            this.EditComment2.Size = new System.Drawing.Size(300, 20);
            this.EditComment2.TabIndex = 27;
            this.EditComment2.TextChanged += new System.EventHandler(this.EditComment_TextChanged);
            // 
            // EditComment1
            // 
            this.EditComment1.Location = new System.Drawing.Point(84, 50);
            this.EditComment1.MaxLength = 80;
            this.EditComment1.Name = "EditComment1";
            this.EditComment1.Size = new System.Drawing.Size(300, 20);
            this.EditComment1.TabIndex = 25;
            this.EditComment1.TextChanged += new System.EventHandler(this.EditComment_TextChanged);
            // 
            // LabelComment9
            // 
            this.LabelComment9.Location = new System.Drawing.Point(10, 274);
            this.LabelComment9.Name = "LabelComment9";
            this.LabelComment9.Size = new System.Drawing.Size(75, 20);
            this.LabelComment9.TabIndex = 40;
            this.LabelComment9.Text = "Comment 9:";
            this.LabelComment9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelComment8
            // 
            this.LabelComment8.Location = new System.Drawing.Point(10, 246);
            this.LabelComment8.Name = "LabelComment8";
            this.LabelComment8.Size = new System.Drawing.Size(75, 20);
            this.LabelComment8.TabIndex = 38;
            this.LabelComment8.Text = "Comment 8:";
            this.LabelComment8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelComment7
            // 
            this.LabelComment7.Location = new System.Drawing.Point(10, 218);
            this.LabelComment7.Name = "LabelComment7";
            this.LabelComment7.Size = new System.Drawing.Size(75, 20);
            this.LabelComment7.TabIndex = 36;
            this.LabelComment7.Text = "Comment 7:";
            this.LabelComment7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelComment6
            // 
            this.LabelComment6.Location = new System.Drawing.Point(10, 190);
            this.LabelComment6.Name = "LabelComment6";
            this.LabelComment6.Size = new System.Drawing.Size(75, 20);
            this.LabelComment6.TabIndex = 34;
            this.LabelComment6.Text = "Comment 6:";
            this.LabelComment6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelComment5
            // 
            this.LabelComment5.Location = new System.Drawing.Point(10, 162);
            this.LabelComment5.Name = "LabelComment5";
            this.LabelComment5.Size = new System.Drawing.Size(75, 20);
            this.LabelComment5.TabIndex = 32;
            this.LabelComment5.Text = "Comment 5:";
            this.LabelComment5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelComment4
            // 
            this.LabelComment4.Location = new System.Drawing.Point(10, 134);
            this.LabelComment4.Name = "LabelComment4";
            this.LabelComment4.Size = new System.Drawing.Size(75, 20);
            this.LabelComment4.TabIndex = 30;
            this.LabelComment4.Text = "Comment 4:";
            this.LabelComment4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelComment3
            // 
            this.LabelComment3.Location = new System.Drawing.Point(10, 106);
            this.LabelComment3.Name = "LabelComment3";
            this.LabelComment3.Size = new System.Drawing.Size(75, 20);
            this.LabelComment3.TabIndex = 28;
            this.LabelComment3.Text = "Comment 3:";
            this.LabelComment3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelComment2
            // 
            this.LabelComment2.Location = new System.Drawing.Point(10, 78);
            this.LabelComment2.Name = "LabelComment2";
            this.LabelComment2.Size = new System.Drawing.Size(75, 20);
            this.LabelComment2.TabIndex = 26;
            this.LabelComment2.Text = "Comment 2:";
            this.LabelComment2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelComment1
            // 
            this.LabelComment1.Location = new System.Drawing.Point(10, 50);
            this.LabelComment1.Name = "LabelComment1";
            this.LabelComment1.Size = new System.Drawing.Size(75, 20);
            this.LabelComment1.TabIndex = 24;
            this.LabelComment1.Text = "Comment 1:";
            this.LabelComment1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelNumComments
            // 
            this.LabelNumComments.Location = new System.Drawing.Point(10, 10);
            this.LabelNumComments.Name = "LabelNumComments";
            this.LabelNumComments.Size = new System.Drawing.Size(130, 21);
            this.LabelNumComments.TabIndex = 20;
            this.LabelNumComments.Text = "Number Of Comments:";
            this.LabelNumComments.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ComboNumComments
            // 
            this.ComboNumComments.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboNumComments.Location = new System.Drawing.Point(150, 10);
            this.ComboNumComments.MaxDropDownItems = 10;
            this.ComboNumComments.Name = "ComboNumComments";
            this.ComboNumComments.Size = new System.Drawing.Size(50, 21);
            this.ComboNumComments.TabIndex = 22;
            this.ComboNumComments.SelectionChangeCommitted += new System.EventHandler(this.ComboNumComments_SelectionChangeCommitted);
            // 
            // NITFImageCommentsDlg
            // 
            this.CancelButton = this.BtnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(397, 336);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnOK);
            this.Controls.Add(this.EditComment9);
            this.Controls.Add(this.EditComment8);
            this.Controls.Add(this.EditComment7);
            this.Controls.Add(this.EditComment6);
            this.Controls.Add(this.EditComment5);
            this.Controls.Add(this.EditComment4);
            this.Controls.Add(this.EditComment3);
            this.Controls.Add(this.EditComment2);
            this.Controls.Add(this.EditComment1);
            this.Controls.Add(this.LabelComment9);
            this.Controls.Add(this.LabelComment8);
            this.Controls.Add(this.LabelComment7);
            this.Controls.Add(this.LabelComment6);
            this.Controls.Add(this.LabelComment5);
            this.Controls.Add(this.LabelComment4);
            this.Controls.Add(this.LabelComment3);
            this.Controls.Add(this.LabelComment2);
            this.Controls.Add(this.LabelComment1);
            this.Controls.Add(this.LabelNumComments);
            this.Controls.Add(this.ComboNumComments);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NITFImageCommentsDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "NITF Image Comments";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Button Handlers
        /// <summary>
        /// Leaves the cloned jobs untouched.
        /// </summary>
        private void BtnCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
        
        private void BtnOK_Click(object sender, System.EventArgs e)
        {
            
            // With no user edits, even OK returns Cancel.
            if( m_isDirty == true )
            {
                //
                // Apply changes
                //
                foreach( MEncodeJob job in m_jobs )
                {
                    MNITFImageMetadataParams metadata = 
                        ((MRasterSource) job.DataSource).GetNITFImageMetadata( m_imageIndex, m_segmentIndex );
                    if( metadata != null )
                    {
                        // The count is written before the comment loop, so the loop bound below
                        // reflects the new count and slots beyond it are not written.
                        if( m_numCommentsState.IsDirty == true )
                        {
                            // After the combo handler's Clear and PushValue, FirstValue is the
                            // selected count.
                            metadata.SetNumComments( m_numCommentsState.FirstValue );
                        }

                        for( int i = 0; i < metadata.GetNumComments(); i++ )
                        {
                            // Only slots the user edited are written, so untouched slots keep each
                            // job's own comment.
                            if( m_commentsState[i].IsDirty == true )
                            {
                                metadata.SetComment( i, m_commentsState[i].FirstValue );
                            }
                        }
                    }
                }

                // DialogResult OK is set only on this path, after the changes have been applied.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }

            this.Close();
        }
        #endregion
        
        #region Controls Handlers
        private void ComboNumComments_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            // Runs even while m_ignoreChange is set, so row enabling always follows the combo.
            EnableEditFields();

            if( m_ignoreChange == false )
            {
                m_isDirty = true;
                
                m_numCommentsState.IsDirty = true;
                // Clear followed by PushValue replaces the per-job values with the one user-chosen
                // count.
                m_numCommentsState.Clear();         
                m_numCommentsState.PushValue( this.ComboNumComments.SelectedIndex );
            }
        }
        
        private void EditComment_TextChanged(object sender, System.EventArgs e)
        {
            if( m_ignoreChange == false )
            {
                // The Tag was set to this box's state set in the constructor.
                MultiStateSet<string> ss = (MultiStateSet<string>) ((Control) sender).Tag;

                m_isDirty = true;

                ss.IsDirty = true;
                // As with the count, the user's text replaces all per-job values for this slot.
                ss.Clear();
                ss.PushValue( ((TextBox) sender).Text );
            }
        }
        #endregion

        #region Helper Methods
        private void EnableEditFields()
        {
            // The selected index equals the comment count because the items are 0 through 9 in
            // order.
            int numComments = this.ComboNumComments.SelectedIndex;
            // SelectedIndex is -1 when the jobs disagree and no count is chosen; it is treated as
            // zero, so every row is disabled.
            if( numComments < 0 )
            {
                numComments = 0;
            }

            for( int i = 0; i < numComments; i++ )
            {
                this.m_labels[i].Enabled = true;
                this.m_edits[i].Enabled  = true;
            }

            // Rows past the count are disabled but keep their text.
            for( int i = numComments; i < MaxNumComments; i++ )
            {
                this.m_labels[i].Enabled = false;
                this.m_edits[i].Enabled  = false;
            }
        }
        #endregion
    }
}
