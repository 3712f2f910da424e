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
    /// templates. Changes reach the jobs only when the dialog ends with OK.
    /// </summary>
    public class MetadataManager2 : Form
    {
        /// <summary>
        /// Image tags are kept under names with this prefix, so user tags may not start with it.
        /// </summary>
        public const string stIMAGE_TAG_PREFIX = "IMAGE_";

        private System.Windows.Forms.Label LabelJobs;
        private System.Windows.Forms.ListView ListViewJobs;
        private System.Windows.Forms.ColumnHeader JobHeader;
        private System.Windows.Forms.ColumnHeader MetadataHeader;
        private System.Windows.Forms.Button BtnEdit;
        private System.Windows.Forms.Button BtnRemove;
        private System.Windows.Forms.Button BtnDeleteTemplates;
        private System.Windows.Forms.Button BtnClose;
        private System.ComponentModel.Container components = null;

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
            this.ListViewJobs.Size = new System.Drawing.Size(300, 200);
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
            this.BtnClose.Location = new System.Drawing.Point(373, 203);
            this.BtnClose.Name = "BtnClose";
            this.BtnClose.Size = new System.Drawing.Size(75, 23);
            this.BtnClose.TabIndex = 4;
            this.BtnClose.Text = "Close";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BtnClose;
            this.ClientSize = new System.Drawing.Size(456, 234);
            this.Controls.Add(this.LabelJobs);
            this.Controls.Add(this.ListViewJobs);
            this.Controls.Add(this.BtnEdit);
            this.Controls.Add(this.BtnRemove);
            this.Controls.Add(this.BtnDeleteTemplates);
            this.Controls.Add(this.BtnClose);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MetadataManager2";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Metadata";
            this.Load += new System.EventHandler(this.MetadataManager2_Load);
            this.ResumeLayout(false);
        }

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
            this.Icon = Globals.GetIcon();
            this.MinimumSize = this.Size;
            RefreshJobList();
        }

        /// <summary>
        /// The editor starts from the metadata of the first selected job that has some; what it
        /// applies goes to every selected job.
        /// </summary>
        private unsafe void BtnEdit_Click(object sender, EventArgs e)
        {
            MetadataProps* pProps = null;
            foreach (MEncodeJob job in m_jobs)
            {
                EncodeSettings settings = (EncodeSettings)job.EncodeSettings;
                if (settings.pMetadata != null)
                {
                    pProps = settings.pMetadata.GetMetadataProps();
                    break;
                }
            }
            using (MetadataTemplateEditorDlg dlg = new MetadataTemplateEditorDlg(pProps))
            {
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;
                foreach (MEncodeJob job in m_jobs)
                    ApplyMetadata((EncodeSettings)job.EncodeSettings, dlg.GetMetadataProps());
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void BtnRemove_Click(object sender, EventArgs e)
        {
            foreach (MEncodeJob job in m_jobs)
            {
                EncodeSettings settings = (EncodeSettings)job.EncodeSettings;
                if (settings.pMetadata != null)
                    settings.pMetadata.Dispose();
                settings.pMetadata = null;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void BtnDeleteTemplates_Click(object sender, EventArgs e)
        {
            MetadataTemplate pMeta = new MetadataTemplate();
            using (MetadataTemplateBrowserDlg dlg = new MetadataTemplateBrowserDlg(MetadataTemplateBrowserModeENUM.Delete, ref pMeta))
            {
                dlg.ShowDialog();
            }
            pMeta.Dispose();
        }

        /// <summary>
        /// The template's user tags replace the job's; its image tags that are set replace the
        /// job's, the others are kept.
        /// </summary>
        public static unsafe void ApplyMetadata(EncodeSettings settings, MetadataProps* pProps)
        {
            if (pProps == null)
                return;
            if (settings.pMetadata == null)
                settings.pMetadata = new MetadataTemplate();
            NativeEngine.MetadataPropsState source = pProps->getProps();
            NativeEngine.MetadataPropsState target = settings.pMetadata.GetOrCreateMetadataProps()->getProps();
            target.UserTags = new List<KeyValuePair<string, string>>(source.UserTags);
            if (source.Wkt != null)
                target.Wkt = source.Wkt;
            if (!double.IsNaN(source.XOrigin)) target.XOrigin = source.XOrigin;
            if (!double.IsNaN(source.YOrigin)) target.YOrigin = source.YOrigin;
            if (!double.IsNaN(source.XRes)) target.XRes = source.XRes;
            if (!double.IsNaN(source.YRes)) target.YRes = source.YRes;
            if (!double.IsNaN(source.XRot)) target.XRot = source.XRot;
            if (!double.IsNaN(source.YRot)) target.YRot = source.YRot;
            if (!double.IsNaN(source.DRMin)) target.DRMin = source.DRMin;
            if (!double.IsNaN(source.DRMax)) target.DRMax = source.DRMax;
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
                MetadataProps* pProps = (settings.pMetadata != null) ? settings.pMetadata.GetMetadataProps() : null;
                ListViewItem item = new ListViewItem(settings.stDisplayName);
                item.SubItems.Add((pProps != null) ? string.Format("{0} {1}", pProps->getProps().UserTags.Count, Strings.GetString("LABEL_USER_TAGS")) : Strings.GetString("NONE"));
                ListViewJobs.Items.Add(item);
            }
        }
    }
}
