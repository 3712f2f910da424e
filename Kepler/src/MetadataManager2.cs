/*
 * Keeps each job's metadata as template text under one encode setting: GetMetadata parses that
 * text into a MetadataTemplate, ApplyMetadata merges editor output into it and writes the text
 * back, and Remove writes null there. The form holds the job list in m_jobs, which the NITF
 * dialogs can replace through TakeJobs; TakeJobs also makes Close return OK, so the caller reads
 * the new list from Jobs. Load fills the job list and the segment combo, and whether the combo has
 * entries decides whether the two NITF buttons are enabled.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GeoEngineCLR;

namespace Kepler
{
    /// <summary>
    /// Tools > Metadata: shows the metadata of the selected jobs, edits it with the template
    /// editor and applies the result to every selected job, removes it, or deletes saved
    /// templates. For jobs with NITF output it lists the image segments and edits the chosen
    /// segment's security fields and comments. Changes reach the jobs only when the dialog ends
    /// with OK.
    /// </summary>
    public class MetadataManager2 : Form
    {
        /// <summary>
        /// Image tags are kept under names with this prefix, so user tags may not start with it.
        /// </summary>
        public const string stIMAGE_TAG_PREFIX = "IMAGE_";

        /// <summary>
        /// The encode setting under which a job keeps its metadata, as the template's text.
        /// </summary>
        private const string stMETADATA_VALUE = "Metadata";

        private System.Windows.Forms.Label LabelJobs;
        private System.Windows.Forms.ListView ListViewJobs;
        private System.Windows.Forms.ColumnHeader JobHeader;
        private System.Windows.Forms.ColumnHeader MetadataHeader;
        private System.Windows.Forms.Button BtnEdit;
        private System.Windows.Forms.Button BtnRemove;
        private System.Windows.Forms.Button BtnDeleteTemplates;
        private System.Windows.Forms.Button BtnClose;
        private System.Windows.Forms.Label LabelImageSegments;
        private System.Windows.Forms.ComboBox ComboImageSegments;
        private System.Windows.Forms.Button BtnNITFSecurity;
        private System.Windows.Forms.Button BtnNITFComments;
        /// <summary>
        /// Stays null here, so Dispose only passes on to the base form.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The caller's list at first; TakeJobs replaces it with the list the NITF dialogs return.
        /// </summary>
        private List<MEncodeJob> m_jobs;

        public MetadataManager2(List<MEncodeJob> jobs)
        {
            InitializeComponent();
            m_jobs = jobs;
        }

        /// <summary>
        /// The selected jobs, with the metadata applied when the dialog ended with OK.
        /// </summary>
        public List<MEncodeJob> Jobs
        {
            get { return m_jobs; }
        }

        private void InitializeComponent()
        {
            this.LabelJobs = new System.Windows.Forms.Label();
            this.ListViewJobs = new System.Windows.Forms.ListView();
            this.JobHeader = new System.Windows.Forms.ColumnHeader();
            this.MetadataHeader = new System.Windows.Forms.ColumnHeader();
            this.BtnEdit = new System.Windows.Forms.Button();
            this.BtnRemove = new System.Windows.Forms.Button();
            this.BtnDeleteTemplates = new System.Windows.Forms.Button();
            this.BtnClose = new System.Windows.Forms.Button();
            this.LabelImageSegments = new System.Windows.Forms.Label();
            this.ComboImageSegments = new System.Windows.Forms.ComboBox();
            this.BtnNITFSecurity = new System.Windows.Forms.Button();
            this.BtnNITFComments = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.LabelJobs.Location = new System.Drawing.Point(8, 4);
            this.LabelJobs.Name = "LabelJobs";
            this.LabelJobs.Size = new System.Drawing.Size(200, 20);
            this.LabelJobs.Text = "Selected jobs:";
            this.LabelJobs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ListViewJobs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ListViewJobs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.JobHeader, this.MetadataHeader });
            this.ListViewJobs.FullRowSelect = true;
            this.ListViewJobs.Location = new System.Drawing.Point(8, 26);
            this.ListViewJobs.Name = "ListViewJobs";
            this.ListViewJobs.Size = new System.Drawing.Size(300, 260);
            this.ListViewJobs.TabIndex = 0;
            this.ListViewJobs.View = System.Windows.Forms.View.Details;
            this.JobHeader.Text = "Job";
            this.JobHeader.Width = 180;
            this.MetadataHeader.Text = "Metadata";
            this.MetadataHeader.Width = 100;
            this.BtnEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.BtnEdit.Location = new System.Drawing.Point(318, 26);
            this.BtnEdit.Name = "BtnEdit";
            this.BtnEdit.Size = new System.Drawing.Size(130, 23);
            this.BtnEdit.TabIndex = 1;
            this.BtnEdit.Text = "Edit Metadata...";
            this.BtnEdit.Click += new System.EventHandler(this.BtnEdit_Click);
            this.BtnRemove.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.BtnRemove.Location = new System.Drawing.Point(318, 56);
            this.BtnRemove.Name = "BtnRemove";
            this.BtnRemove.Size = new System.Drawing.Size(130, 23);
            this.BtnRemove.TabIndex = 2;
            this.BtnRemove.Text = "Remove Metadata";
            this.BtnRemove.Click += new System.EventHandler(this.BtnRemove_Click);
            this.BtnDeleteTemplates.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.BtnDeleteTemplates.Location = new System.Drawing.Point(318, 86);
            this.BtnDeleteTemplates.Name = "BtnDeleteTemplates";
            this.BtnDeleteTemplates.Size = new System.Drawing.Size(130, 23);
            this.BtnDeleteTemplates.TabIndex = 3;
            this.BtnDeleteTemplates.Text = "Delete Templates...";
            this.BtnDeleteTemplates.Click += new System.EventHandler(this.BtnDeleteTemplates_Click);
            this.BtnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.BtnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnClose.Location = new System.Drawing.Point(373, 263);
            this.BtnClose.Name = "BtnClose";
            this.BtnClose.Size = new System.Drawing.Size(75, 23);
            this.BtnClose.TabIndex = 4;
            this.BtnClose.Text = "Close";
            this.LabelImageSegments.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.LabelImageSegments.Location = new System.Drawing.Point(318, 120);
            this.LabelImageSegments.Name = "LabelImageSegments";
            this.LabelImageSegments.Size = new System.Drawing.Size(130, 20);
            this.LabelImageSegments.Text = "NITF image segment:";
            this.LabelImageSegments.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ComboImageSegments.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ComboImageSegments.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboImageSegments.Location = new System.Drawing.Point(318, 142);
            this.ComboImageSegments.Name = "ComboImageSegments";
            this.ComboImageSegments.Size = new System.Drawing.Size(130, 21);
            this.ComboImageSegments.TabIndex = 5;
            this.BtnNITFSecurity.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.BtnNITFSecurity.Location = new System.Drawing.Point(318, 170);
            this.BtnNITFSecurity.Name = "BtnNITFSecurity";
            this.BtnNITFSecurity.Size = new System.Drawing.Size(130, 23);
            this.BtnNITFSecurity.TabIndex = 6;
            this.BtnNITFSecurity.Text = "Security Fields...";
            this.BtnNITFSecurity.Click += new System.EventHandler(this.BtnNITFSecurity_Click);
            this.BtnNITFComments.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.BtnNITFComments.Location = new System.Drawing.Point(318, 200);
            this.BtnNITFComments.Name = "BtnNITFComments";
            this.BtnNITFComments.Size = new System.Drawing.Size(130, 23);
            this.BtnNITFComments.TabIndex = 7;
            this.BtnNITFComments.Text = "Image Comments...";
            this.BtnNITFComments.Click += new System.EventHandler(this.BtnNITFComments_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BtnClose;
            this.ClientSize = new System.Drawing.Size(456, 294);
            this.Controls.Add(this.LabelJobs);
            this.Controls.Add(this.ListViewJobs);
            this.Controls.Add(this.BtnEdit);
            this.Controls.Add(this.BtnRemove);
            this.Controls.Add(this.BtnDeleteTemplates);
            this.Controls.Add(this.BtnClose);
            this.Controls.Add(this.LabelImageSegments);
            this.Controls.Add(this.ComboImageSegments);
            this.Controls.Add(this.BtnNITFSecurity);
            this.Controls.Add(this.BtnNITFComments);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MetadataManager2";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Metadata";
            this.Load += new System.EventHandler(this.MetadataManager2_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The base form disposes the child controls; components is disposed only if set.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void MetadataManager2_Load(object sender, EventArgs e)
        {
            // The designed size becomes the minimum, so the anchored controls never overlap when
            // the dialog is shrunk.
            this.Icon = Globals.GetIcon();
            this.MinimumSize = this.Size;
            // The job list is filled before the segments, and both are read only from m_jobs.
            RefreshJobList();
            RefreshImageSegments();
        }

        /// <summary>
        /// The editor starts from the metadata of the first selected job that has some; what it
        /// applies goes to every selected job.
        /// </summary>
        private unsafe void BtnEdit_Click(object sender, EventArgs e)
        {
            // Stays null when no job has metadata, in which case the editor gets null props.
            MetadataTemplate pMetadata = null;
            foreach (MEncodeJob job in m_jobs)
            {
                pMetadata = GetMetadata(job);
                if (pMetadata != null)
                    break;
            }
            // The editor works on its own copy of the props.
            using (pMetadata)
            using (MetadataTemplateEditorDlg dlg = new MetadataTemplateEditorDlg((pMetadata != null) ? pMetadata.GetMetadataProps() : null))
            {
                // Cancelling the editor leaves the jobs untouched and this dialog open.
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;
                // Every selected job receives the same editor result through ApplyMetadata's
                // merge.
                foreach (MEncodeJob job in m_jobs)
                    ApplyMetadata(job, dlg.GetMetadataProps());
            }
            // Edit ends the dialog with OK at once, so Jobs is read straight after an edit.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private unsafe void BtnRemove_Click(object sender, EventArgs e)
        {
            // Writing null under the metadata setting is how removal is done for each job;
            // GetMetadata then reads a null text and returns null.
            foreach (MEncodeJob job in m_jobs)
                Module1.SetEncodeValue(Module1.GetEncodeProps(job), stMETADATA_VALUE, null);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void BtnDeleteTemplates_Click(object sender, EventArgs e)
        {
            MetadataTemplate pMeta = new MetadataTemplate();
            // The browser only deletes saved templates; the jobs are not changed and its result is
            // ignored.
            using (MetadataTemplateBrowserDlg dlg = new MetadataTemplateBrowserDlg(MetadataTemplateBrowserModeENUM.Delete, ref pMeta))
            {
                dlg.ShowDialog();
            }
            // The template is disposed here whatever the browser did with it.
            pMeta.Dispose();
        }

        /// <summary>
        /// The metadata the job keeps, as a template the caller disposes; null when it has none.
        /// The job keeps it as the template's text among its encode settings, which the encode
        /// hands to the engine and a project saves with the job.
        /// </summary>
        public static unsafe MetadataTemplate GetMetadata(MEncodeJob job)
        {
            // A job that never got the setting reads as null, so it has no metadata.
            string stText = Module1.GetEncodeValue<string>(Module1.GetEncodeProps(job), stMETADATA_VALUE, null);
            if (stText == null)
                return null;
            MetadataTemplate pMetadata = new MetadataTemplate();
            pMetadata.SetMetadataText(stText);
            return pMetadata;
        }

        /// <summary>
        /// The template's user tags replace the job's; its image tags that are set replace the
        /// job's, the others are kept.
        /// </summary>
        public static unsafe void ApplyMetadata(MEncodeJob job, MetadataProps* pProps)
        {
            // Null props leave the job's metadata as it was.
            if (pProps == null)
                return;
            // Starts from the job's existing template, so unset image tags keep their old values.
            MetadataTemplate pMetadata = GetMetadata(job) ?? new MetadataTemplate();
            NativeEngine.MetadataPropsState source = pProps->getProps();
            NativeEngine.MetadataPropsState target = pMetadata.GetOrCreateMetadataProps()->getProps();
            // The user tag list is replaced as a whole by a copy; tags only the job had are
            // dropped.
            target.UserTags = new List<KeyValuePair<string, string>>(source.UserTags);
            if (source.Wkt != null)
                target.Wkt = source.Wkt;
            // NaN marks an unset number; for example, NaN for XRes keeps the job's XRes while a
            // set YRes replaces the job's YRes.
            if (!double.IsNaN(source.XOrigin)) target.XOrigin = source.XOrigin;
            if (!double.IsNaN(source.YOrigin)) target.YOrigin = source.YOrigin;
            if (!double.IsNaN(source.XRes)) target.XRes = source.XRes;
            if (!double.IsNaN(source.YRes)) target.YRes = source.YRes;
            if (!double.IsNaN(source.XRot)) target.XRot = source.XRot;
            if (!double.IsNaN(source.YRot)) target.YRot = source.YRot;
            if (!double.IsNaN(source.DRMin)) target.DRMin = source.DRMin;
            if (!double.IsNaN(source.DRMax)) target.DRMax = source.DRMax;
            // The merged template is stored back as text, and only then disposed.
            Module1.SetEncodeValue(Module1.GetEncodeProps(job), stMETADATA_VALUE, pMetadata.GetMetadataText());
            pMetadata.Dispose();
        }

        /// <summary>
        /// One row per job: its name and how many user tags it has.
        /// </summary>
        private unsafe void RefreshJobList()
        {
            ListViewJobs.Items.Clear();
            foreach (MEncodeJob job in m_jobs)
            {
                EncodeSettings settings = (EncodeSettings)job.EncodeSettings;
                using (MetadataTemplate pMetadata = GetMetadata(job))
                {
                    MetadataProps* pProps = (pMetadata != null) ? pMetadata.GetMetadataProps() : null;
                    ListViewItem item = new ListViewItem(settings.stDisplayName);
                    // Shows, for example, "3" followed by the user-tags label, or the NONE string
                    // when the job has no metadata.
                    item.SubItems.Add((pProps != null) ? string.Format("{0} {1}", pProps->getProps().UserTags.Count, Strings.GetString("LABEL_USER_TAGS")) : Strings.GetString("NONE"));
                    ListViewJobs.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// When every job writes NITF, the image segments of the first job's input (one image) are
        /// listed; the NITF dialogs edit the chosen segment in every job.
        /// </summary>
        private void RefreshImageSegments()
        {
            ComboImageSegments.Items.Clear();
            // Starts true only for a non-empty list; any job without NITF or NITF-JP2 output
            // clears it.
            bool bNITF = m_jobs.Count > 0;
            foreach (MEncodeJob job in m_jobs)
            {
                MEncodeProps props = job.DataSink as MEncodeProps;
                if (props == null || (props.OutputFormat != OutputFormatENUM.OutputFormat_NITF && props.OutputFormat != OutputFormatENUM.OutputFormat_NITFJP2))
                    bNITF = false;
            }
            // Only the first job's input is listed, and only when it is a raster source.
            MRasterSource raster = bNITF ? m_jobs[0].DataSource as MRasterSource : null;
            if (raster != null)
                Module1.AddImageSegment(ComboImageSegments, (EncodeSettings)m_jobs[0].EncodeSettings, raster, 0);
            // The first segment is preselected, so the NITF buttons always have a selected item
            // when enabled.
            if (ComboImageSegments.Items.Count > 0)
                ComboImageSegments.SelectedIndex = 0;
            // With no segments, the combo and both NITF buttons are disabled.
            ComboImageSegments.Enabled = BtnNITFSecurity.Enabled = BtnNITFComments.Enabled = ComboImageSegments.Items.Count > 0;
        }

        /// <summary>
        /// The NITF dialogs edit copies of the jobs; on OK the copies become the jobs this dialog
        /// hands back, and Close then ends it with OK.
        /// </summary>
        private void BtnNITFSecurity_Click(object sender, EventArgs e)
        {
            // The buttons are enabled only when the combo has items, and the first one is
            // preselected, so SelectedItem is set here.
            ImageSegmentObject segment = (ImageSegmentObject)ComboImageSegments.SelectedItem;
            using (NITFSecurityDlg dlg = new NITFSecurityDlg(m_jobs, segment.iImageIndex, segment.iSegmentIndex))
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    TakeJobs(dlg.Jobs);
            }
        }

        private void BtnNITFComments_Click(object sender, EventArgs e)
        {
            ImageSegmentObject segment = (ImageSegmentObject)ComboImageSegments.SelectedItem;
            using (NITFImageCommentsDlg dlg = new NITFImageCommentsDlg(m_jobs, segment.iImageIndex, segment.iSegmentIndex))
            {
                // Cancel leaves m_jobs and the Close result unchanged.
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    TakeJobs(dlg.Jobs);
            }
        }

        /// <summary>
        /// Setting the Close button's result to OK makes closing return OK, so the caller picks up
        /// the new list from Jobs.
        /// </summary>
        private void TakeJobs(List<MEncodeJob> jobs)
        {
            m_jobs = jobs;
            this.BtnClose.DialogResult = DialogResult.OK;
        }
    }
}
